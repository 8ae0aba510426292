/*
 * Runtime settings for one plugin under one configuration: priority, the enabled state, read and
 * write flags, and a list of named values. It refers to its plugin and configuration by Guid, and
 * equality and hashing use only PluginRuntimeSettingId.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class PluginRuntimeSetting : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid PluginRuntimeSettingId { get; set; }
        
        [DataMember]
        public Guid PluginId { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
      
        [DataMember]
        public Plugin Plugin { get; set; }
        
        [DataMember]
        public Guid NordatoConfigurationId { get; set; }
        
        [DataMember]
        public bool ReadEnabled { get; set; }
        
        [DataMember]
        public bool AlwaysRead { get; set; }
        
        [DataMember]
        public bool WriteEnabled { get; set; }
        
        [DataMember]
        public bool AlwaysWrite { get; set; }

        [DataMember]
        public List<PluginRuntimeSettingValue> PluginRuntimeSettingValues { get; set; }

        /// <summary>
        /// Comparison ignores every field but the id, so two instances with different flags but the
        /// same id are equal and collapse to one entry in a HashSet. A null argument, or one of
        /// another type, gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            PluginRuntimeSetting dto = obj as PluginRuntimeSetting;
            if (dto != null)
            {
                return this.PluginRuntimeSettingId == dto.PluginRuntimeSettingId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return this.PluginRuntimeSettingId.GetHashCode();
        }
    }
}

/*
 * A single name and value pair that belongs to a plugin runtime setting through
 * PluginRuntimeSettingId, compared and hashed only by its own Guid key.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class PluginRuntimeSettingValue : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid PluginRuntimeSettingValueId { get; set; }

        [DataMember]
        public Guid PluginRuntimeSettingId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Uses the same id as GetHashCode below, so equal objects always share a hash code; null
        /// or another type gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            PluginRuntimeSettingValue dto = obj as PluginRuntimeSettingValue;
            if (dto != null)
            {
                return this.PluginRuntimeSettingValueId == dto.PluginRuntimeSettingValueId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return this.PluginRuntimeSettingValueId.GetHashCode();
        }
    }
}

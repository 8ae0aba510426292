/*
 * Links a plugin to a file extension both by Guid keys and by the related objects, with flags for
 * whether the link is enabled and user-defined.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class PluginExtensionMapping : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid PluginExtensionMappingId { get; set; }
        
        [DataMember]
        public Guid PluginId { get; set; }
        
        [DataMember]
        public Guid FileExtensionId { get; set; }
        
        [DataMember]
        public bool Enabled { get; set; }
        
        [DataMember]
        public bool UserDefined { get; set; }
        
        [DataMember]
        public FileExtension FileExtension { get; set; }

        /// <summary>
        /// IsReference on the contract lets this Plugin and that plugin's own mapping list refer to
        /// each other without endless nesting when serialized.
        /// </summary>
        [DataMember]
        public Plugin Plugin { get; set; }

    }
}

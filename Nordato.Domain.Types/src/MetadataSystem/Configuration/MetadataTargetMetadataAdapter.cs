/*
 * Join record between one target and one adapter, carrying an integer rank and a settings string.
 * Its contract name on the wire is TargetAndAdapterBinding, not the class name, and IsReference
 * lets both back-references be written as references.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
namespace Nordato.Domain.Types.MetadataSystem.Configuration
{
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/metadata", IsReference = true, Name = "TargetAndAdapterBinding")]
    public class MetadataTargetMetadataAdapter : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid MetadataTargetMetadataAdapterId { get; set; }
        [DataMember]
        public int Rank { get; set; }
        [DataMember]
        public string AdapterSettings { get; set; }

        [DataMember]
        public MetadataAdapter MetadataAdapter { get; set; }
        [DataMember]
        public MetadataTarget MetadataTarget { get; set; }
    }
}

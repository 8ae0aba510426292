/*
 * Data-contract record giving one file extension for a target; its MetadataTarget back-reference
 * forms a cycle with MetadataTarget.FileExts, which IsReference lets the serializer write by
 * reference.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Configuration
{
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/metadata", IsReference = true)]
    public class MetadataTargetFileExt : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid MetadataTargetFileExtId { get; set; }
        [DataMember]
        public string FileExtension { get; set; }

        [DataMember]
        public MetadataTarget MetadataTarget { get; set; }
    }
}

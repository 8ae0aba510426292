/*
 * Data-contract record for a target: a Guid key, an instance type, a second Guid id, multilingual
 * text, a schema view, its file extensions and its adapter bindings. Because IsReference is set,
 * an extension or binding that points back at this target is written once and then referred to.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem.Schemas;
namespace Nordato.Domain.Types.MetadataSystem.Configuration
{
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/metadata", IsReference = true)]
    public class MetadataTarget : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid MetadataTargetId { get; set; }
        [DataMember]
        public string InstanceType { get; set; }
        [DataMember]
        public Guid ProductMetadaTargetId { get; set; }
        [DataMember]
        public Multilingual Multilingual { get; set; }

        [DataMember]
        public SchemaView SchemaView { get; set; }

        [DataMember]
        public List<MetadataTargetFileExt> FileExts { get; set; }

        [DataMember]
        public List<MetadataTargetMetadataAdapter> MetadataTargetMetadataAdapters { get; set; }
    }
}

/*
 * Data-contract record for an adapter: a Guid key, an instance type name, multilingual text and
 * the bindings that tie it to targets. IsReference keeps object identity, so the adapter-binding
 * back-reference serializes without looping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Configuration
{
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/metadata", IsReference = true)]
    public class MetadataAdapter : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid MetadataAdapterId { get; set; }
        [DataMember]
        public string InstanceType { get; set; }
        [DataMember]
        public Multilingual Multilingual { get; set; }

        [DataMember]
        public List<MetadataTargetMetadataAdapter> MetadataTargetMetadataAdapters { get; set; }
    }
}

/*
 * Feature setting holding an optional Guid value, which is null when unset.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SchemaViewFeatureSetting : FeatureSetting
    {
        [DataMember]
        public Guid? Value { get; set; }
    }
}

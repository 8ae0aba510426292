/*
 * Feature setting whose value is a Uri object, which is null when unset.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class UriFeatureSetting : FeatureSetting
    {
        [DataMember]
        public Uri Value { get; set; }
    }
}

/*
 * A feature setting whose serialized payload is one boolean Value, added to the FeatureSetting
 * fields.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class BoolFeatureSetting : FeatureSetting
    {
        [DataMember]
        public bool Value { get; set; }
    }
}

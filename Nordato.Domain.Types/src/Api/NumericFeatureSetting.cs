/*
 * Feature setting whose value is a single-precision float, which is zero when unset.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class NumericFeatureSetting : FeatureSetting
    {
        [DataMember]
        public float Value { get; set; }
    }
}

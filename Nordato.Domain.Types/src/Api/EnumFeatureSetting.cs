/*
 * Pairs a feature setting with its enumeration and one chosen value, which is held as a string
 * rather than as an entry's integer.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class EnumFeatureSetting : FeatureSetting
    {
        [DataMember]
        public FeatureSettingEnumeration Enumeration { get; set; }

        [DataMember]
        public string  Value { get; set; }
    }
}

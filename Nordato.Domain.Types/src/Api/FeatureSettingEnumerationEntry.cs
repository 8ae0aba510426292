/*
 * One entry of a feature setting enumeration, with a name, a description and an integer value; the
 * multi-choice entry extends it.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class FeatureSettingEnumerationEntry
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Value { get; set; }
    }
}

/*
 * Feature setting that allows several choices from one enumeration; each entry in Values carries
 * its own IsSelected flag instead of there being a single value.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class EnumMultiFeatureSetting : FeatureSetting
    {
        [DataMember]
        public FeatureSettingEnumeration Enumeration { get; set; }

        [DataMember]
        public IList<FeatureSettingMultiEnumerationEntry> Values { get; set; }
    }
}

/*
 * Names an enumeration and holds its entries; enum feature settings refer to one of these through
 * their Enumeration property.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class FeatureSettingEnumeration
    {
        [DataMember]
        public string EnumerationName { get; set; }

        [DataMember]
        public IList<FeatureSettingEnumerationEntry> Entries { get; set; }
    }
}

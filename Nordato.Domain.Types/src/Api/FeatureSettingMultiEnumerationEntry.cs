/*
 * Enumeration entry that also records whether it is selected, for use by multi-choice enum
 * settings.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class FeatureSettingMultiEnumerationEntry : FeatureSettingEnumerationEntry
    {
        [DataMember]
        public bool IsSelected { get; set; }
    }
}

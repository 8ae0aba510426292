/*
 * Feature setting holding a list of plain string values that, unlike the enum multi setting, is
 * not tied to an enumeration.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class MultiSelectFeatureSetting : FeatureSetting
    {
        [DataMember]
        public IList<string> Values { get; set; }
    }
}

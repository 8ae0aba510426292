/*
 * Returns the rules as a sequence of ExtendedRuleReference; a reply lacking that element fails to
 * deserialize.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetRulesAtLevelResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public IEnumerable<ExtendedRuleReference> Rules { get; set; }
    }
}

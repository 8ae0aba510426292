/*
 * Returns a rule together with a RuleContext. RuleDto also has a RuleContext member, and with
 * IsReference one instance used in both places is serialized once.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class RuleDtoResult : DtoBase
    {
        public RuleDtoResult()
        {
        }

        [DataMember]
        public RuleDto Rule { get; set; }

        [DataMember]
        public RuleContext Context { get; set; }
    }
}

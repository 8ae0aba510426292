/*
 * Pairs an event outcome id with its code. RuleContext lists these, while RuleBranchDto refers to
 * an outcome by EventOutcomeId alone.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class EventOutcomeReference : DtoBase
    {
        public EventOutcomeReference()
        {
        }


        [DataMember]
        public System.Guid EventOutcomeId { get; set; }

        [DataMember]
        public string OutcomeCode { get; set; }

    }
}

/*
 * Bundles what goes with a policy action: the rule it sits under, the event action it runs, and
 * the event and dynamic properties sent along with it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class PolicyActionContext : DtoBase
    {
        public PolicyActionContext()
        {
        }

        [DataMember]
        public RuleReference ParentRule { get; set; }

        [DataMember]
        public EventActionReference EventAction { get; set; }

        [DataMember]
        public IEnumerable<EventPropertyReference> EventProperties { get; set; }

        [DataMember]
        public IEnumerable<DynamicPropertyReference> DynamicProperties { get; set; }
    }
}

/*
 * Carries what surrounds a rule: its configuration id and its location as a sequence of
 * RuleReferences. It also lists event properties, outcomes, actions, dynamic properties and policy
 * actions, plus a validation result. It travels both inside RuleDto.RuleContext and beside a rule
 * in RuleDtoResult.Context.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class RuleContext : DtoBase
    {
        public RuleContext()
        {
        }

        [DataMember]
        public System.Guid NordatoConfigurationId { get; set; }

        [DataMember]
        public IEnumerable<RuleReference> RuleLocation { get; set; }

        [DataMember]
        public IEnumerable<EventPropertyReference> EventProperties { get; set; }

        [DataMember]
        public IEnumerable<EventOutcomeReference> EventOutcomes { get; set; }

        [DataMember]
        public IEnumerable<EventActionReference> EventActions { get; set; }

        [DataMember]
        public ValidationResultDto Validation { get; set; }

        [DataMember]
        public IEnumerable<DynamicPropertyReference> DynamicProperties { get; set; }

        [DataMember]
        public IEnumerable<PolicyActionReference> PolicyActions { get; set; }
    }
}

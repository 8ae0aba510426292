/*
 * A configured policy action with its parameter values. PolicyActionDtoResult pairs it with a
 * PolicyActionContext. ParentRuleDescription is a plain string, not a RuleReference, so no rule id
 * travels with it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class PolicyActionDto : DtoBase
    {
        public PolicyActionDto()
        {
        }

        [DataMember]
        public System.Guid PolicyActionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public IEnumerable<PolicyActionParameterDto> Parameters { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public string ParentRuleDescription { get; set; }
    }
}

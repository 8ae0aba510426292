/*
 * A light pointer to a policy action, listed by RuleBranchDto.Actions and
 * RuleContext.PolicyActions. PolicyActionReferenceId and PolicyActionId are separate Guids, so
 * code that builds one must set both; each defaults to Guid.Empty.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives

    #endregion

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class PolicyActionReference : DtoBase
    {
        #region Constructors and Destructors

        public PolicyActionReference()
        {
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.Guid PolicyActionReferenceId { get; set; }

        [DataMember]
        public System.Guid PolicyActionId { get; set; }

        [DataMember]
        public int Index { get; set; }

        #endregion
    }
}

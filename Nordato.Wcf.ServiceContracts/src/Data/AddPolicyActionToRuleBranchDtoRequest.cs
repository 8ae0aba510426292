/*
 * Request naming a policy action, a rule branch and a configuration by Guid, so the action can be
 * attached to the branch; all three elements must be present or deserialization fails.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class AddPolicyActionToRuleBranchDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid PolicyActionId { get; set; }
        [DataMember(IsRequired = true)]
        public Guid RuleBranchId { get; set; }
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}

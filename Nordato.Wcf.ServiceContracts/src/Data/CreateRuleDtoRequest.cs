/*
 * Request to create a named rule on a rule branch; unlike the other create requests here, it
 * carries no configuration id.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreateRuleDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid RuleBranchId { get; set; }

        [DataMember(IsRequired = true)]
        public string RuleName { get; set; }
    }
}

/*
 * Asks for the dynamic functions of the rule identified by RuleId, which is required.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetDynamicFunctionsRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid RuleId { get; set; }
    }

}

/*
 * Request to delete a rule by its id; no configuration id is carried alongside it.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteRuleDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid RuleId { get; set; }
    }
}

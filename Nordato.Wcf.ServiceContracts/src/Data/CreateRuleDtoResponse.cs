/*
 * Reply to rule creation, returning the created RuleDto and its RuleContext, both required
 * elements in the serialized message.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreateRuleDtoResponse : BaseResponse
    {
        [DataMember(IsRequired = true)]
        public RuleDto Rule { get; set; }

        [DataMember(IsRequired = true)]
        public RuleContext Context { get; set; }
    }
}

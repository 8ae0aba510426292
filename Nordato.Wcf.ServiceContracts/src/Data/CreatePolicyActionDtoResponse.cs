/*
 * Reply to creating a policy action, returning the new PolicyActionDto and its
 * PolicyActionContext, both required elements of the serialized message.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreatePolicyActionDtoResponse : BaseResponse
    {
        [DataMember(IsRequired = true)]
        public PolicyActionDto PolicyAction { get; set; }

        [DataMember(IsRequired = true)]
        public PolicyActionContext Context { get; set; }
    }
}

/*
 * Empty reply to deleting a policy action, adding nothing to BaseResponse.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeletePolicyActionDtoResponse : BaseResponse
    {
    }
}

/*
 * Response to a policy init call: a status code and an error message on top of BaseResponse.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyInitResponse : BaseResponse
    {
        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}

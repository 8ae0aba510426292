/*
 * Policy response listing required property names, with a status code, a flag for an empty rule
 * set and an error message, on top of BaseResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetRequiredPropertiesResponse : BaseResponse
    {
        [DataMember]
        public IList<string> RequiredProperties { get; set; }

        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }

        [DataMember]
        public bool RulesAreEmpty { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}

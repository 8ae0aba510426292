/*
 * Policy evaluation request holding a list of properties and a flag to suppress policy logging.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class PolicyRequest : BaseGetRequest
    {
        public PolicyRequest()
        {
            // Code can add properties at once; the serializer skips this constructor, so a message
            // without Properties leaves it null.
            Properties = new List<PolicyRequestProperty>();
        }

        [DataMember]
        public IList<PolicyRequestProperty> Properties { get; set; }

        [DataMember]
        public bool SuppressPolicyLogging { get; set; }
    }
}

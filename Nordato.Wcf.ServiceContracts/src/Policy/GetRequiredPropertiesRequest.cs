/*
 * Policy request carrying a list of PolicyRequestProperty context entries on top of the inherited
 * BaseRequest members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetRequiredPropertiesRequest : BaseRequest
    {
        [DataMember]
        public IList<PolicyRequestProperty>  ContextProperties { get; set; }
    }
}

/*
 * Compatibility request in the policy contract namespace; it adds no members of its own.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
        
    }
}

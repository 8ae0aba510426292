/*
 * Compatibility response in the policy contract namespace; no added members.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
    {
       
    }
}

/*
 * Compatibility response in the management contract namespace; the three inherited compatibility
 * members are all it carries.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Management
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/management")]
    public class GetCompatibilityResponse: BaseGetCompatibilityResponse
    {
       
    }
}

/*
 * Compatibility request in the management contract namespace; it adds nothing to ClientVersion and
 * the inherited context.
 */
using System.Runtime.Serialization;

using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Management
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/management")]
    public class GetCompatibilityRequest : BaseGetCompatibilityRequest
    {
        
    }
}

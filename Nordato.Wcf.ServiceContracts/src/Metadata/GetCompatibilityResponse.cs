/*
 * Compatibility response in the metadata contract namespace; it adds no members of its own.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class GetCompatibilityResponse: BaseGetCompatibilityResponse
    {
       
    }
}

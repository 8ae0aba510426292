/*
 * Parameterless request for file extensions; it declares no members beyond BaseGetRequest.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetFileExtensionsRequest : BaseGetRequest
    {
        
    }
}

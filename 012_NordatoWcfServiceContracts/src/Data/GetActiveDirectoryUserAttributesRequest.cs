using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Lists directory user attributes.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetActiveDirectoryUserAttributesRequest : BaseGetRequest
    {
    }
}

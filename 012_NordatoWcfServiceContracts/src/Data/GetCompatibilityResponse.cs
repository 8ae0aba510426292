using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Exists only to give the base compatibility response a contract in this namespace.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
    {
    }
}

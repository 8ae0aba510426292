/*
 * Reply to adding selections; it declares nothing itself and takes every member from
 * SetDataResponse.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class AddContentExpressionSelectionsResponse : SetDataResponse
    {
    }
}

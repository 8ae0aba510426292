/*
 * Common base for read replies; it adds nothing to the timestamp and request id of BaseResponse.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class BaseGetResponse : BaseResponse
    {
        
    }
}

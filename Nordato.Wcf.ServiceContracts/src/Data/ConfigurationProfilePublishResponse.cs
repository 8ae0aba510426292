using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// Empty reply to publishing; it derives directly from BaseResponse rather than from
    /// BaseGetResponse.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ConfigurationProfilePublishResponse : BaseResponse
    {
        
    }
}

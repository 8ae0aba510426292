/*
 * Request body carrying one content validation setting to add; a message without the Setting
 * element fails to deserialize.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class AddContentValidationSettingRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public ContentValidationSetting Setting { get; set; }
    }
}

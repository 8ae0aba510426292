/*
 * Returns one content validation setting, optional on the wire and null when absent.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentValidationSettingResponse : BaseGetResponse
    {
        [DataMember]
        public ContentValidationSetting Setting { get; set; }
    }

}

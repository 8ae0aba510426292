/*
 * Request body carrying the validation setting to delete in TargetContentValidationSetting, which
 * must be present for deserialization to succeed.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class DeleteContentValidationSettingRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public ContentValidationSetting TargetContentValidationSetting { get; set; }
    }
}

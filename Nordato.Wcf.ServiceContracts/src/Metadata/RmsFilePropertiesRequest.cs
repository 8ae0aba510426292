/*
 * Request for a file's RMS properties: a required path and a required flag asking whether the
 * template name should also be returned.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RmsFilePropertiesRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public string FilePath { get; set; }

        [DataMember(IsRequired = true)]
        public bool GetTemplateName { get; set; }
    }
}

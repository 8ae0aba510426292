/*
 * Result of an RMS property query: a result code, an error message, whether the file carries
 * protection, and its template name.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RmsFilePropertiesResponse : BaseResponse
    {
        public RmsFilePropertiesResponse()
            : base()
        {
            // Presets failure so an object built in code signals RequestError until the query
            // fills in a real code.
            ResultCode = RmsFilePropertiesResultCode.RequestError;
        }

        [DataMember]
        public RmsFilePropertiesResultCode ResultCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool HasRmsProtection { get; set; }

        [DataMember]
        public string RmsTemplateName { get; set; }
    }
}

/*
 * Decryption result holding a result code, an error message and the decrypted file path, on top of
 * the inherited BaseResponse members.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class DecryptFileResponse : BaseResponse
    {
        public DecryptFileResponse()
            : base()
        {
            // Presets failure so an object built in code reports RequestError until a result is
            // set; deserialized objects take the code sent.
            ResultCode = DecryptionResultCode.RequestError;
        }

        [DataMember]
        public DecryptionResultCode ResultCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string DecryptedFilePath { get; set; }
    }
}

/*
 * Encryption result holding a result code, an error message and the encrypted file path, on top of
 * BaseResponse.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class EncryptFileResponse : BaseResponse
    {
        public EncryptFileResponse():base()
        {
            // Presets failure so an object built in code reports RequestError until a result is
            // set.
            ResultCode = EncryptionResultCode.RequestError;
        }

        [DataMember]
        public EncryptionResultCode ResultCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string EncryptedFilePath { get; set; }
    }
}

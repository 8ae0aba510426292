/*
 * Encryption request that adds a required template name and an optional ForcePfile flag, which is
 * false when omitted.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ApplyRmsRequest : EncryptFileRequest
    {
        [DataMember(IsRequired = true)]
        public string TemplateName { get; set; }

        [DataMember]
        public bool ForcePfile { get; set; }
    }
}

/*
 * Abstract request carrying one required file path; ApplyRmsRequest is one concrete type built on
 * it.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public abstract class EncryptFileRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public string FilePath { get; set; }
    }
}

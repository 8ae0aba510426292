/*
 * Decryption-style request that sends only the inherited required file path and request context.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class RemoveRmsRequest : DecryptFileRequest
    {
    }
}

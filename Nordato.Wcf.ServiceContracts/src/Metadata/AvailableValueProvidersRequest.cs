/*
 * Request with no fields of its own; the inherited BaseRequest context is all it sends.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class AvailableValueProvidersRequest : BaseRequest
    {
    }
}

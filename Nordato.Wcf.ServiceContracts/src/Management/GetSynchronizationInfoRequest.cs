/*
 * Request carrying client and database schema version strings; it declares its own ClientVersion
 * instead of deriving from BaseGetCompatibilityRequest.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Management
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/management")]
    public class GetSynchronizationInfoRequest : BaseRequest
    {
        [DataMember]
        public string ClientVersion { get; set; }

        [DataMember]
        public string DatabaseSchemaVersion { get; set; }
    }
}

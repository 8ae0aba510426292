/*
 * Standalone response, derived from no base type, with a flag saying whether sync may proceed and
 * a text reason when not.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Management
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/management")]
    public class GetSynchronizationInfoResponse
    {
        [DataMember]
        public bool CanSync { get; set; }

        [DataMember]
        public string CannotSyncReason { get; set; }
    }
}

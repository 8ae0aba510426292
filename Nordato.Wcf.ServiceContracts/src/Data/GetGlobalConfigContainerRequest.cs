/*
 * Asks for a global config container; the id is optional and reads as Guid.Empty when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetGlobalConfigContainerRequest : BaseGetRequest
    {
        [DataMember(IsRequired = false)]
        public Guid GlobalConfigContainerId { get; set; }
    }
}

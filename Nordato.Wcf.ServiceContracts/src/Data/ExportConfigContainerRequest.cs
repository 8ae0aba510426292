/*
 * Asks to export the config container identified by ConfigContainerId, which must be present on
 * the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ExportConfigContainerRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ConfigContainerId { get; set; }
    }
}

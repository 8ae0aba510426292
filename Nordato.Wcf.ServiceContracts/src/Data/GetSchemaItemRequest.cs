/*
 * Asks for one schema item by SchemaItemId, which the message must include.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetSchemaItemRequest : BaseGetRequest
    {
        [DataMember(IsRequired =true)]
        public Guid SchemaItemId { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// The Get schema request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSchemaRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the schema id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid SchemaId { get; set; }
    }
}

using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// The get schema value request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSchemaValueRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the schema value id.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid SchemaValueId { get; set; }
    }
}

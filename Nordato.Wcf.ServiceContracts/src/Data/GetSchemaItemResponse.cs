namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.MetadataSystem.Schemas;

    /// <summary>
    /// The get a schema item response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSchemaItemResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the schema item.
        /// </summary>
        [DataMember]
        public SchemaItem SchemaItem { get; set; }
    }
}

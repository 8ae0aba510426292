namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.MetadataSystem.Schemas;

    /// <summary>
    /// The get a schema response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSchemaResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the schema.
        /// </summary>
        [DataMember]
        public Schema Schema { get; set; }
    }
}

namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.MetadataSystem.Schemas;

    /// <summary>
    /// The get schema value response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSchemaValueResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the schema value.
        /// </summary>
        [DataMember]
        public SchemaValue SchemaValue { get; set; }
    }
}

/*
 * Shared fields for a serialized configuration part. These are the product, configuration version
 * and language it belongs to, when it was last serialized, and its content in both XML and JSON
 * form, alongside the product configuration.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api.ProductFeatures;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class SerializedConfigPartBaseDto : DtoBase
    {
        [DataMember]
        public NordatoProduct NordatoProduct { get; set; }

        [DataMember]
        public ConfigurationVersion ConfigurationVersion { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public DateTime LastSerializedDate { get; set; }

        [DataMember]
        public string XmlPart { get; set; }

        [DataMember]
        public string JsonPart { get; set; }

        [DataMember]
        public ProductConfiguration ProductConfiguration { get; set; }
    }
}

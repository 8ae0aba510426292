/*
 * One sub-configuration inside a global container, pairing a product with its product
 * configuration under its own Guid key; GlobalConfigContainer holds a list of these.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api.ProductFeatures;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class GlobalContainerSubConfig : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid GlobalContainerSubConfigId { get; set; }

        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public ProductConfiguration NordatoConfiguration { get; set; }
    }
}

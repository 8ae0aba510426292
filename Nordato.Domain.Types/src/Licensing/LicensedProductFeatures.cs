/*
 * Data contract listing the ProductFeature entries licensed for one RegisteredProduct; each
 * feature is deserialized with its Value only, because IsCustomFeature is not a data member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class LicensedProductFeatures
    {
        [DataMember]
        public RegisteredProduct Product { get; set; }

        [DataMember]
        public IList<ProductFeature> LicensedFeatures { get; set; }
    }
}

/*
 * Data contract describing one licensed product: which RegisteredProduct, Edition and
 * LicensedProductVersion, the seat count, and whether the edition is flagged obsolete; all five
 * properties are serialized, with references preserved.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class LicensedProduct
    {
        [DataMember]
        public RegisteredProduct Product { get; set; }

        [DataMember]
        public Edition Edition { get; set; }

        [DataMember]
        public LicensedProductVersion Version { get; set; }

        [DataMember]
        public int Seats { get; set; }

        [DataMember]
        public bool IsEditionObsolete { get; set; }
    }
}

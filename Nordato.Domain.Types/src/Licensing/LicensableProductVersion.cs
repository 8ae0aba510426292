/*
 * Data contract pairing one LicensedProductVersion with the ProductFeature list offered for it;
 * IsReference makes the serializer write shared objects once and keep their identity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class LicensableProductVersion
    {
        [DataMember]
        public LicensedProductVersion Version { get; set; }

        [DataMember]
        public IList<ProductFeature> Features { get; set; }
    }
}

/*
 * Serializable container pairing a RegisteredProduct with its licensable versions; only Product
 * and Versions are data members, so the data contract serializer does not send IsBundable.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class LicensableProductInfo
    {
        [DataMember]
        public RegisteredProduct Product { get; set; }

        [DataMember]
        public IList<LicensableProductVersion> Versions { get; set; }

        public bool IsBundable { get; set; }
    }
}

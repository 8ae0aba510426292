using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// Identity and terms of a licence, as carried in configuration summaries.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class LicenseSummary : DtoBase, ILicenseSummary
    {
        /// <summary>
        /// Because the contract sets IsReference, an instance reached twice in one object graph is
        /// written once and read back as a single shared instance.
        /// </summary>
        [DataMember]
        public Guid LicenseId { get; set; }

        [DataMember]
        public Guid SerialNumber { get; set; }

        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public NordatoLicenseType LicenseType { get; set; }

        /// <summary>
        /// ExpirationDate is nullable. A missing member deserializes as null, the same as an
        /// explicit null.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public IList<LicensedProduct> LicensedProductVersions { get; set; }

        [DataMember]
        public IList<LicensedProductFeatures> LicensedProductFeatures { get; set; }

        [DataMember]
        public string LicenseString { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// A licence with its domain and feature restrictions; filled from a licence string by the
    /// licence helper.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/licensing", IsReference = true)]
    public class License : LicenseSummary, ILicense
    {
        [DataMember]
        public IList<string> LicensedDomains { get; set; }

        [DataMember]
        public IList<string> LicensedInternalDomains { get; set; }

        [DataMember]
        public IDictionary<string, string> AdditionalData { get; set; }
    }
}

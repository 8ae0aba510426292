using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// The list of group attributes.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryGroupAttributesResponse : BaseGetResponse
    {
        /// <summary>
        /// Has no DataMember attribute, so it is not serialized.
        /// </summary>
        public IEnumerable<string> GroupAttributes { get; set; }
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryUserAttributesResponse : BaseGetResponse
    {
        /// <summary>
        /// The user attributes. The name stays as it is on purpose.
        /// </summary>
        [DataMember]
        public IEnumerable<string> UsreAttributes { get; set; }
    }
}

/*
 * Response adding the group attribute names, a string sequence, to the inherited BaseGetResponse
 * members; a null sequence is sent as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryGroupAttributesResponse : BaseGetResponse
    {
        /// <summary>
        /// The group attributes.
        /// </summary>
        [DataMember]
        public IEnumerable<string> GroupAttributes { get; set; }
    }
}

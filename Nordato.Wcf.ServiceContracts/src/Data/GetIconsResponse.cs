/*
 * Icon list response that derives from no base type, so Icons is its only serialized member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetIconsResponse
    {
        [DataMember]
        public IEnumerable<Icon> Icons { get; set; }
    }
}

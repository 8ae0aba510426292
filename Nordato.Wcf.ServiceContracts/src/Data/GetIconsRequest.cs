/*
 * Asks for icons; IconId is optional and is Guid.Empty when the element is absent.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetIconsRequest : BaseGetRequest
    {
        [DataMember(IsRequired = false)]
        public Guid IconId { get; set; }
    }
}

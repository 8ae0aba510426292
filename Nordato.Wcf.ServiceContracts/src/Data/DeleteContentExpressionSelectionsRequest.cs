/*
 * Request body listing content expression selections to delete; unlike the add request, the list
 * element is required when deserializing.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class DeleteContentExpressionSelectionsRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public List<ContentExpressionSelection> Selections { get; set; }
    }

}

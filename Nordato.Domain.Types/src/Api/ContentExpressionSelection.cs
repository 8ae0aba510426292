/*
 * Ties one ContentExpression to a content match by that match's id, under its own GUID key,
 * carrying the selected expression object itself.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ContentExpressionSelection : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid ExpressionSelectionId { get; set; }

        [DataMember]
        public Guid ContentMatchId { get; set; }

        [DataMember]
        public ContentExpression ContentExpression { get; set; }
    }
}

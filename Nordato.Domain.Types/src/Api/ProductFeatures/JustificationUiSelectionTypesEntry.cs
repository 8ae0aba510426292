/*
 * A multi-select entry holding one JustificationUiSelectionTypes value, marked as the entry's enum
 * property; it declares no other members.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class JustificationUiSelectionTypesEntry : MultiSelectEntryBase
    {
		[DataMember]
		[MultiSelectIsEnumProperty]
		public JustificationUiSelectionTypes JustificationUiSelectionTypes { get; set; }
	}
}

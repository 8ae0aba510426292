/*
 * A multi-select entry wrapping one LogSeverity value, marked with MultiSelectIsEnumProperty and
 * serialized as its only own DataMember.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class LogSeverityEntry : MultiSelectEntryBase
    {
		[DataMember]
		[MultiSelectIsEnumProperty]
		public LogSeverity LogSeverity { get; set; }
	}
}

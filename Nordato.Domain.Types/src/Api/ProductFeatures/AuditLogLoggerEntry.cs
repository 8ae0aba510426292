/*
 * A serializable multi-select entry that carries one AuditLogLogger value, flagged with
 * MultiSelectIsEnumProperty as the entry's enum property.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class AuditLogLoggerEntry : MultiSelectEntryBase
    {
		#region Properties
		[DataMember]
		[MultiSelectIsEnumProperty]
		public AuditLogLogger AuditLogLogger { get; set; }
		#endregion
	}
}

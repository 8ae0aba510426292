/*
 * A data-contract record for one auditing option, keyed by AuditPropertyId, with its name,
 * filtering group and whether it may be turned off.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.Auditing
{
	/// <summary>
	/// Defines an auditing option as enabled or disabled
	/// </summary>
	[DataContract(Namespace = "http://vendor.example/ent/ws/1/d/audit", IsReference = true)]
	public class AuditProperty : DtoBase
	{
		[PrimaryKeyProperty]
		[DataMember]
		public Guid AuditPropertyId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string FilteringGroup { get; set; }

		[DataMember]
		public bool CanBeDisabled { get; set; }
	}
}

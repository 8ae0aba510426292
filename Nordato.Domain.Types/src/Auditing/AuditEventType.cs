using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.Auditing
{
	/// <summary>
	/// Defines the event. The name determines the data available inside the event
	/// </summary>
	[DataContract(Namespace = "http://vendor.example/ent/ws/1/d/audit", IsReference = true)]
	public class AuditEventType : DtoBase
	{
		/// <summary>
		/// Marked as the primary key; IsReference lets shared instances serialize once and be
		/// referenced.
		/// </summary>
		[PrimaryKeyProperty]
		[DataMember]
		public Guid AuditEventId { get; set; }
		
		/// <summary>
		/// The name decides which parameters the event carries, so readers key on it.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public int Number { get; set; }
		
		[DataMember]
		public string Description { get; set; }
		
		[DataMember]
		public string Severity { get; set; }
		
		[DataMember]
		public string FilteringGroup { get; set; }
	}
}

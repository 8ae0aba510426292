/*
 * Alert obligation whose constructor presets a fixed conflicting-values message and Warn severity,
 * leaving TargetField for the creator to set.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldConflictedObjection", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class FieldConflictedObjection : FieldAlertObligation
	{
		public FieldConflictedObjection()
		{
			Message = "Conflicting field values";
			Severity = ObligationSeverity.Warn;
		}
	}
}

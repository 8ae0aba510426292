/*
 * Alert obligation preset to Prevent severity, which takes its message from the configured
 * required-selection text when constructed.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldValueIsRequiredObjection", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class FieldValueIsRequiredObjection : FieldAlertObligation
	{
		public FieldValueIsRequiredObjection()
		{
			// Concatenating with string.Empty gives an empty message rather than null if the
			// configured value is null.
			Message = string.Empty + MetadataSystemConfiguration.RequiredSelectionMessage;
			Severity = ObligationSeverity.Prevent;
		}
	}
}

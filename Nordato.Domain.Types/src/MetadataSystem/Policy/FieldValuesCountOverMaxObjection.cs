/*
 * Alert obligation preset to Prevent severity, whose message comes from the configured
 * over-maximum count text at construction and is empty if that value is null.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldValuesCountOverMaxObjection", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class FieldValuesCountOverMaxObjection : FieldAlertObligation
	{
		public FieldValuesCountOverMaxObjection()
		{
			Message = string.Empty + MetadataSystemConfiguration.FieldValuesCountOverMax;
			Severity = ObligationSeverity.Prevent;
		}
	}
}

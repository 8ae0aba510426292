/*
 * Obligation to put values into its target field, with optional prefix text and an IsSuggestion
 * flag.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "SetFieldValueObligation", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class SetFieldValueObligation : FieldObligation
	{
		[DataMember]
		public object[] Values { get; set; }

		[DataMember]
		public string ValuePrefix { get; set; }

		[DataMember]
		public bool IsSuggestion { get; set; }
	}
}

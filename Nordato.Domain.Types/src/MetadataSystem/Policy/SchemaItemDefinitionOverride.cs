/*
 * Field obligation that can override a schema item's enabled, visible, required, read-only and
 * unknown-value flags. Each flag is nullable, so one override can set some flags and leave the
 * others null.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "SchemaItemDefinitionOverride", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class SchemaItemDefinitionOverride : FieldObligation
	{
		[DataMember]
		public bool? IsEnabled { get; set; }

		[DataMember]
		public bool? IsVisible { get; set; }

		[DataMember]
		public bool? IsRequired { get; set; }

		[DataMember]
		public bool? IsReadOnly { get; set; }

		[DataMember]
		public bool? AllowUnknownValues { get; set; }
	}
}

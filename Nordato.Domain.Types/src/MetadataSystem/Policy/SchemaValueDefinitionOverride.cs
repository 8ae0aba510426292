/*
 * Field-value obligation that targets one value of a field and can set its enabled and visible
 * flags. Either flag can be left null.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "SchemaValueDefinitionOverride", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class SchemaValueDefinitionOverride : FieldValueObligation
	{
		[DataMember]
		public bool? IsEnabled { get; set; }

		[DataMember]
		public bool? IsVisible { get; set; }
	}
}

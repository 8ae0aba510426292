/*
 * Field obligation that pairs its target field with one untyped target value.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldValueObligation", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public class FieldValueObligation : FieldObligation
	{
		[DataMember]
		public object TargetValue { get; set; }
	}
}

using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	[DataContract(Name = "FieldObligation", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	public abstract class FieldObligation : PolicyObligation
	{
		/// <summary>
		/// Gets or sets the name of the target field.
		/// </summary>
		[DataMember]
		public string TargetField { get; set; }
	}
}

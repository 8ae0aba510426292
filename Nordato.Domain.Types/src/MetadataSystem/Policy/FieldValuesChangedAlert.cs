/*
 * Alert describing a change to a field's values, with the current and original value arrays, a
 * grade-change direction and a flag for whether justification is required. Equality and hashing
 * use only severity, target field and direction. Two alerts for the same field and direction
 * therefore match even when their values or messages differ.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.MetadataSystem.Policy
{
	/// <summary>
	/// The known types let string and DateTime elements inside the untyped value arrays be
	/// serialized.
	/// </summary>
	[DataContract(Name = "FieldValuesChangedAlert", Namespace = "http://vendor.example/ent/ws/1/d/metadata")]
	[KnownType(typeof(string))]
	[KnownType(typeof(System.DateTime))]
	public class FieldValuesChangedAlert : FieldAlertObligation
	{
		[DataMember]
		public int GradeChangeDirection { get; set; }

		[DataMember]
		public bool RequiresJustification { get; set; }

		/// <summary>
		/// Gets or sets the current value.
		/// </summary>
		[DataMember]
		public object[] CurrentValues { get; set; }

		/// <summary>
		/// Gets or sets the original value.
		/// </summary>
		[DataMember]
		public object[] OriginalValues { get; set; }

		public override bool Equals(object obj)
		{
			FieldValuesChangedAlert other = obj as FieldValuesChangedAlert;
			if (other == null)
			{
				return false;
			}

			return this.Severity == other.Severity &&
			       this.TargetField == other.TargetField &&
			       this.GradeChangeDirection == other.GradeChangeDirection;
		}

		public override int GetHashCode()
		{
			int hash = 11;
			hash = (this.TargetField ?? string.Empty).GetHashCode() + 17 * hash;
			hash = this.Severity.GetHashCode() + 17 * hash;
			hash = this.GradeChangeDirection + 17 * hash;
			return hash;
		}
	}
}

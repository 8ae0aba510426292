/*
 * One entry of a schema value set, serialized by reference, carrying a typed value, rank, index,
 * display flags, multilingual texts, labels and optional alternate values. Assigning
 * AlternateValues makes each alternate point back to this value through AlternateOf. Equality
 * compares only Value, using the value type's comparison. CompareRank orders two values by Rank
 * and treats a missing one as rank -1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem.Behaviors;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Name = "SchemaValue", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaValue : DtoBase, IKnownValue
	{
		public SchemaValue()
		{
			ValueType = ItemType.String;
		}

		/// <summary>
		/// Only a new value gets a fresh id; otherwise SchemaValueId stays Guid.Empty.
		/// </summary>
		public SchemaValue(bool isNew)
			: this()
		{
			if (isNew)
			{
				this.SchemaValueId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty]
		[DataMember]
		public Guid SchemaValueId { get; set; }

		Guid IKnownValue.Id
		{
			get { return this.SchemaValueId; }
		}

		[DataMember]
		public Guid SchemaValueSetId { get; set; }

		[DataMember]
		public ItemType ValueType { get; set; }

		[DataMember]
		public int Index { get; set; }

		[DataMember]
		public int Rank { get; set; }

		[DataMember]
		public bool IsEnabled { get; set; }

		[DataMember]
		public bool IsVisible { get; set; }

		[DataMember]
		public bool IsSelected { get; set; }

		[DataMember]
		public SchemaValueVisualSettings VisualSettings { get; set; }

		[DataMember]
		public object Value { get; set; }

		[DataMember]
		public Multilingual CaptionMultilingual { get; set; }

		[DataMember]
		public Multilingual DescriptionMultilingual { get; set; }

		[DataMember]
		public Multilingual ToolTipMultilingual { get; set; }

		private IList<SchemaValue> alternateValues
		{
			get;
			set;
		}

		[DataMember]
		public SchemaValueSet SchemaValueSet { get; set; }

		[DataMember]
		public IList<SchemaValue> AlternateValues
		{
			get { return this.alternateValues; }
			set
			{
				this.alternateValues = value;
				if (this.alternateValues != null)
				{
					// Back-links are set only when the list is assigned, so items added to the
					// list later get no AlternateOf.
					foreach (SchemaValue alternateValue in value)
					{
						alternateValue.AlternateOf = this;
					}
				}
			}
		}

		[DataMember]
		public SchemaValue AlternateOf { get; set; }

		[DataMember]
		public List<SchemaValueLabel> SchemaValueLabels { get; set; }

		public int CompareRank(SchemaValue newValue)
		{
			return SchemaValue.CompareRank(this, newValue);
		}

		/// <summary>
		/// Returns -1, 0 or 1 for the new rank against the previous rank. For example, previous
		/// rank 2 with new rank 5 gives 1. A null previous counts as -1, so a new rank of 0 gives
		/// 1. A null new value gives 1 when the previous value exists, and 0 when both are null.
		/// </summary>
		public static int CompareRank(SchemaValue previousValue, SchemaValue newValue)
		{
			int previousRank = previousValue != null ? previousValue.Rank : -1;
			if (newValue != null)
			{
				if (newValue.Rank < previousRank)
				{
					return -1;
				}

				if (newValue.Rank > previousRank)
				{
					return 1;
				}
			}
			else if (previousValue != null)
			{
				return 1;
			}

			return 0;
		}

		public override string ToString()
		{
			return $"[{this.SchemaValueId}, Type: {this.ValueType}, Rank: {this.Rank}] \"{this.Value}\" ";
		}

		public override bool Equals(object obj)
		{
			SchemaValue otherValue = obj as SchemaValue;
			if (otherValue != null)
			{
				// Only this value's own type decides equality; id, rank, flags and captions are
				// ignored.
				return this.ValueType.AreValuesEqual(otherValue.Value, this.Value);
			}

			return false;
		}

		public override int GetHashCode()
		{
			return this.Value != null ? this.Value.GetHashCode() : 0;
		}
	}
}

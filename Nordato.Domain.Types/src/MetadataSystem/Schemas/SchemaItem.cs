/*
 * Describes one field or group in a schema: its identity, type, ordering, validation limits,
 * multilingual texts, and links to its schema, parent, children, value set, behavior dependencies
 * and view items. Schema.PrepareForUse calls PrepareForUse on each top-level item to attach the
 * owning schema and fill missing defaults. It also disables an item that restricts input to known
 * values but has none defined. MinSelections and MaxSelections are read back as at least 1.
 * SetParent sets the parent and child links in both directions.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using Nordato.Domain.Types.Api;

using log4net;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaItem : DtoBase
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(SchemaItem));

		/// <summary>
		/// The raw values are stored here, and the property getters clamp them when read.
		/// </summary>
		private int? minSelections;

		private int? maxSelections;

		/// <summary>
		/// Do not use - this is used for serialization purposes only.
		/// </summary>
		public SchemaItem()
		{

		}

		public SchemaItem(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaItemId = Guid.NewGuid();
			}
		}

		/// <summary>
		/// The schema is attached before defaults are filled in. ChildSchemaItems are not visited,
		/// so nested items are prepared only if they also appear in Schema.SchemaItems.
		/// </summary>
		internal void PrepareForUse(Schema schema)
		{
			Schema = schema;

			if (ItemType == null)
			{
				// ItemType.String is the shared singleton, so every item that gets this default
				// points to the same instance.
				ItemType = ItemType.String;
			}

			if (BehaviorSettings == null)
			{
				BehaviorSettings = new SchemaItemBehaviorSettings();
			}

			if (ChildSchemaItems == null)
			{
				ChildSchemaItems = new Collection<SchemaItem>();
			}

			if (SchemaViewItems == null)
			{
				SchemaViewItems = new Collection<SchemaViewItem>();
			}

			if (VisualSettings == null)
			{
				VisualSettings = new SchemaItemVisualSettings();
			}

			// Only an explicit false triggers the check. null counts as allowing unknown values,
			// because null == false is false for a bool?.
			var allowUnknownValues = AllowUnknownValues;
			if (allowUnknownValues == false)
			{
				// A missing value set, a null value list or an empty one all disable the item,
				// which then drops out of Schema.EnabledItems. An error is logged first.
				if (SchemaValueSet == null || SchemaValueSet.SchemaValues == null || SchemaValueSet.SchemaValues.Count == 0)
				{
					Log.ErrorFormat("Field {0} is set to restrict values but no values were defined.", Name);
					IsEnabled = false;
				}
			}
		}

		/// <summary>
		/// This attribute is used to map the primary key of the object to a database field. This is also used to perform business object
		/// deletion detection. At least one property must be marked with this attribute.
		/// </summary>
		[PrimaryKeyProperty, DataMember]
		public Guid SchemaItemId { get; set; }

		[DataMember]
		public Guid SchemaValueSetId { get; set; }

		[DataMember]
		public ItemType ItemType { get; set; }

		[DataMember]
		public int Index { get; set; }

		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// This property has no DataMember, so it is not serialized and is null after
		/// deserialization until it is assigned. ToString returns it.
		/// </summary>
		public string FullPath { get; set; }

		[DataMember]
		public bool IsEnabled { get; set; }

		[DataMember]
		public bool IsVisible { get; set; }

		[DataMember]
		public bool IsRequired { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? AllowUnknownValues { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? AutocompleteEnabled { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string Notes { get; set; }

		/// <summary>
		/// A null, 0 or negative value reads as 1: setting 0 returns 1, and setting 3 returns 3.
		/// Because the getter never returns null, EmitDefaultValue never leaves this member out of
		/// the output.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? MinSelections
		{
			get
			{
				if (!minSelections.HasValue || minSelections.Value < 1)
				{
					return 1;
				}
				return minSelections;
			}
			set
			{
				minSelections = value;
			}
		}

		/// <summary>
		/// Uses the same clamping as MinSelections. Nothing here checks that MaxSelections is at
		/// least MinSelections.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public int? MaxSelections
		{
			get
			{
				if (!maxSelections.HasValue || maxSelections.Value < 1)
				{
					return 1;
				}
				return maxSelections ?? 1;
			}
			set
			{
				maxSelections = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public SchemaItemBehaviorSettings BehaviorSettings { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public SchemaItemVisualSettings VisualSettings { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public string ValidatorSettings { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? MinCharacters { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? MaxCharacters { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? AllowMultipleLines { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? MinLines { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? MaxLines { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public int? DateMode { get; set; }


		[DataMember(EmitDefaultValue = false)]
		public DateTime? MinDate { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? MinDateIsInclusive { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public DateTime? MaxDate { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public bool? MaxDateIsInclusive { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Multilingual CaptionMultilingual { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Multilingual DescriptionMultilingual { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Multilingual TooltipMultilingual { get; set; }

		/// <summary>
		/// This back-reference is set by PrepareForUse. IsReference on the contracts lets it form a
		/// cycle with Schema.SchemaItems.
		/// </summary>
		[DataMember]
		public Schema Schema { get; set; }

		[DataMember]
		public SchemaItem ParentSchemaItem { get; set; }

		[DataMember]
		public Collection<SchemaItem> ChildSchemaItems { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public SchemaValueSet SchemaValueSet { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Collection<SchemaItemBehaviorDependency> BehaviorDependents { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Collection<SchemaItemBehaviorDependency> BehaviorDependencyTargets { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Collection<SchemaViewItem> SchemaViewItems { get; set; }

		/// <summary>
		/// Computed from the settings and not serialized. It is true when either the on-change or
		/// the on-other-change behavior text is non-empty.
		/// </summary>
		[IgnoreDataMember]
		public bool HasBehavior
		{
			get { return BehaviorSettings != null && (!string.IsNullOrEmpty(BehaviorSettings.OnChangeBehavior) || !string.IsNullOrEmpty(BehaviorSettings.OnOtherChangeBehavior)); }
		}

		public override string ToString()
		{
			return FullPath;
		}

		/// <summary>
		/// The parent must not be null. Each call adds this item again, so calling it twice lists
		/// the child twice. It does not remove the item from a previous parent's children.
		/// </summary>
		internal void SetParent(SchemaItem parent)
		{
			if (parent.ChildSchemaItems == null)
			{
				parent.ChildSchemaItems = new Collection<SchemaItem>();
			}
			parent.ChildSchemaItems.Add(this);
			ParentSchemaItem = parent;
		}
	}

	/// <summary>
	/// Links a dependent item to the item it depends on. There is no isNew constructor, so the id
	/// keeps its default unless it is set.
	/// </summary>
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaItemBehaviorDependency : DtoBase
	{
		/// <summary>
		/// Do not use - this is used for serialization purposes only.
		/// </summary>
		public SchemaItemBehaviorDependency()
		{

		}


		/// <summary>
		/// This attribute is used to map the primary key of the object to a database field. This is also used to perform business object
		/// deletion detection. At least one property must be marked with this attribute.
		/// </summary>
		[PrimaryKeyProperty, DataMember]
		public Guid SchemaItemBehaviorDependencyId { get; set; }

		[DataMember]
		public SchemaItem Dependent { get; set; }

		[DataMember]
		public SchemaItem DependencyTarget { get; set; }
	}


}

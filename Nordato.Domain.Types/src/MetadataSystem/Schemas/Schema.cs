/*
 * Holds one metadata schema as lists of label sets, value sets, views, items and field-value
 * mappings, and links these parts back to the schema after it is loaded. Each list getter turns a
 * null backing field into an empty list, so callers reading through the properties never get null.
 * PrepareForUse should run after deserialization: it hands this schema to every view and then
 * every item, and fills the view, item and label-set lists when they are missing. EnabledItems and
 * SafeDefaultView read these lists, and SafeDefaultView may add a view to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	/// <summary>
	/// IsReference keeps object identity during serialization, so items and views that point back
	/// to this schema form a cycle instead of nested copies.
	/// </summary>
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class Schema : DtoBase
	{
		/// <summary>
		/// These backing fields may be null after deserialization or after a setter is given null.
		/// The property getters replace null with a new list the first time they are read.
		/// </summary>
		private List<LabelSet> labelSets;
		private List<SchemaValueSet> schemaValueSets;
		private List<SchemaView> schemaViews;
		private List<SchemaItem> schemaItems;
		private List<SchemaFieldValueMapping> schemaFieldValueMappings;

		/// <summary>
		/// Do not use - this is used for serialization purposes only.
		/// </summary>
		public Schema()
		{

		}

		/// <summary>
		/// This attribute is used to map the primary key of the object to a database field. This is also used to perform business object
		/// deletion detection. At least one property must be marked with this attribute.
		/// </summary>
		[PrimaryKeyProperty, DataMember]
		public Guid SchemaId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string NamespaceUri { get; set; }

		[DataMember]
		public string NamespacePrefix { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		[DataMember]
		public Guid NordatoConfigurationId { get; set; }

		[DataMember]
		public List<LabelSet> LabelSets
		{
			get
			{
				// The new list is stored before it is returned, so anything a caller adds to it
				// stays on the schema.
				labelSets = labelSets ?? new List<LabelSet>();
				return labelSets;
			}
			set
			{
				labelSets = value;
			}
		}

		[DataMember]
		public List<SchemaValueSet> SchemaValueSets
		{
			get
			{
				schemaValueSets = schemaValueSets ?? new List<SchemaValueSet>();
				return schemaValueSets;
			}
			set
			{
				schemaValueSets = value;
			}
		}

		[DataMember]
		public List<SchemaView> SchemaViews
		{
			get
			{
				schemaViews = schemaViews ?? new List<SchemaView>();
				return schemaViews;
			}
			set
			{
				schemaViews = value;
			}
		}

		[DataMember]
		public List<SchemaItem> SchemaItems
		{
			get
			{
				schemaItems = schemaItems ?? new List<SchemaItem>();
				return schemaItems;
			}
			set
			{
				schemaItems = value;
			}
		}

		[DataMember]
		public List<SchemaFieldValueMapping> SchemaFieldValueMappings
		{
			get
			{
				schemaFieldValueMappings = schemaFieldValueMappings ?? new List<SchemaFieldValueMapping>();
				return schemaFieldValueMappings;
			}
			set
			{
				schemaFieldValueMappings = value;
			}
		}

		/// <summary>
		/// Built lazily and evaluated again on each enumeration, so changes to SchemaItems or
		/// IsEnabled show up later. Items that SchemaItem.PrepareForUse disabled are left out, and
		/// the rest come in ascending Index order.
		/// </summary>
		public IEnumerable<SchemaItem> EnabledItems { get { return SchemaItems.Where(schemaItem => schemaItem.IsEnabled).OrderBy(schemaItem => schemaItem.Index); } }

		/// <summary>
		/// Views are prepared before items. Only labelSets gets an empty list here; schemaValueSets
		/// and schemaFieldValueMappings stay null until their getters run.
		/// </summary>
		public void PrepareForUse()
		{
			if (schemaViews != null)
			{
				foreach (SchemaView view in schemaViews)
				{
					view.PrepareForUse(this);
				}

			}
			else
			{
				schemaViews = new List<SchemaView>();
			}

			if (schemaItems != null)
			{
				foreach (SchemaItem item in schemaItems)
				{
					item.PrepareForUse(this);
				}
			}
			else
			{
				schemaItems = new List<SchemaItem>();
			}

			if (labelSets == null)
			{
				labelSets = new List<LabelSet>();
			}
		}

		public SchemaView SafeDefaultView
		{
			get
			{
				// The getter can change SchemaViews: on the first read with no default view it
				// inserts one at position 0. Because that view has IsDefault set, later reads
				// return the same instance.
				SchemaView defaultView = SchemaViews.FirstOrDefault(view => view.IsDefault);
				if (defaultView == null)
				{
					// The new view takes in schema items that no view references, so every item
					// can still be shown through it.
					defaultView = new SchemaView(true)
					{
						Schema = this,
						IsDefault = true,
						IncludeUnreferencedSchemaItems = true
					};
					SchemaViews.Insert(0, defaultView);
				}
				return defaultView;
			}

		}
	}
}

/*
 * Per-view entry for one schema item, serialized by reference, recording whether the view enables
 * it, its visual settings text and the values disabled in this view. SchemaView treats a null
 * IsEnabled as disabled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Name = "SchemaViewItem", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaViewItem : DtoBase
	{
		public SchemaViewItem()
		{
		}

		public SchemaViewItem(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaViewItemId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty]
		[DataMember]
		public Guid SchemaViewItemId { get; set; }

		[DataMember]
		public bool? IsEnabled { get; set; }

		[DataMember]
		public string VisualSettings { get; set; }

		[DataMember]
		public SchemaView SchemaView { get; set; }

		[DataMember]
		public SchemaItem SchemaItem { get; set; }

		[DataMember]
		public IList<SchemaViewItemDisabledValue> SchemaViewItemDisabledValues { get; set; }

		/// <summary>
		/// Unlike the raw list, this never returns null: it creates and stores an empty list on
		/// first read, so items added through it persist.
		/// </summary>
		public IList<SchemaViewItemDisabledValue> SafeDisabledValues
		{
			get
			{
				if (this.SchemaViewItemDisabledValues == null)
				{
					this.SchemaViewItemDisabledValues = new List<SchemaViewItemDisabledValue>();
				}

				return this.SchemaViewItemDisabledValues;
			}
		}
	}
}

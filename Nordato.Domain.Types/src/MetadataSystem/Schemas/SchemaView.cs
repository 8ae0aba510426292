/*
 * A named view over a schema that filters the schema's enabled items and arranges them into a tree
 * of nodes with paths. EnabledItems yields the items the view enables, GenerateNodes builds the
 * tree from them, and SchemaViewNodes caches that tree until ClearNodeCache is called. Schema must
 * be set, for example by PrepareForUse, before EnabledItems is enumerated or SchemaViewNodes is
 * read. Otherwise an InvalidOperationException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Name = "SchemaView", Namespace = "http://vendor.example/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaView : DtoBase
	{
		public SchemaView()
		{
		}

		public SchemaView(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaViewId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty]
		[DataMember]
		public Guid SchemaViewId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool IsDefault { get; set; }

		[DataMember]
		public bool? IncludeUnreferencedSchemaItems { get; set; }

		[DataMember]
		public string VisualSettings { get; set; }

		[DataMember]
		public Schema Schema { get; set; }

		private List<SchemaViewItem> schemaViewItems;

		[DataMember]
		public List<SchemaViewItem> SchemaViewItems
		{
			get
			{
				// The getter never returns null; it creates and stores the list on first read.
				this.schemaViewItems = this.schemaViewItems ?? new List<SchemaViewItem>();
				return this.schemaViewItems;
			}
			set
			{
				this.schemaViewItems = value;
			}
		}

		public IEnumerable<SchemaItem> EnabledItems
		{
			get
			{
				if (this.Schema == null)
				{
					throw new InvalidOperationException("Schema property is not set");
				}

				// An item with no view entry is yielded only when IncludeUnreferencedSchemaItems
				// is true. An item with an entry is yielded only when IsEnabled is true, and null
				// counts as false.
				bool includeUnknowns = this.IncludeUnreferencedSchemaItems ?? false;
				foreach (SchemaItem schemaItem in this.Schema.EnabledItems)
				{
					// Finds the entry by id with a linear scan for each schema item. A view item
					// whose SchemaItem is null throws a NullReferenceException here.
					SchemaViewItem viewItem = this.SchemaViewItems.FirstOrDefault(item => item.SchemaItem.SchemaItemId == schemaItem.SchemaItemId);
					if (viewItem == null)
					{
						if (includeUnknowns)
						{
							yield return schemaItem;
						}
					}
					else if (viewItem.IsEnabled ?? false)
					{
						yield return schemaItem;
					}
				}
			}
		}

		private ReadOnlyCollection<SchemaViewNode> schemaViewNodes;

		public ReadOnlyCollection<SchemaViewNode> SchemaViewNodes
		{
			get
			{
				// Built on first read and then cached, so later changes to Schema or the view
				// items show only after ClearNodeCache.
				this.schemaViewNodes = this.schemaViewNodes ?? GenerateNodes();
				return this.schemaViewNodes;
			}
		}

		/// <summary>
		/// Children are passed as an unevaluated sequence. The SchemaViewNode constructor
		/// materializes them, so the whole subtree is built when a node is created.
		/// </summary>
		public static IEnumerable<SchemaViewNode> GenerateNodes(SchemaView parentView, IEnumerable<SchemaItem> schemaItems, MetaPath parentPath, SchemaItem parentItem = null)
		{

			if (schemaItems == null)
			{
				yield break;
			}

			if (parentPath == null)
			{
				//since it is the initial path, no segment will be appended
				parentPath = new MetaPath();
			}

			foreach (SchemaItem item in schemaItems)
			{
				// At the top call parentItem is null, so only items without a parent pass. Deeper
				// calls accept children whose parent equals the current item, and each child's
				// path is the parent path extended by its name.
				if (item.ParentSchemaItem == null || Equals(item.ParentSchemaItem, parentItem))
				{
					//prepare the path
					MetaPath path = parentPath + item.Name;

					SchemaViewNode node = new SchemaViewNode(parentView, path, item, SchemaView.GenerateNodes(parentView, item.ChildSchemaItems, path, item));
					yield return node;
				}
			}
		}

		/// <summary>
		/// Creates the view item list only if it is missing, keeping existing entries. It does not
		/// clear the node cache.
		/// </summary>
		public void PrepareForUse(Schema schema)
		{
			this.Schema = schema;
			if (this.schemaViewItems == null)
			{
				this.schemaViewItems = new List<SchemaViewItem>();
			}
		}

		public void ClearNodeCache()
		{
			this.schemaViewNodes = null;
		}

		protected ReadOnlyCollection<SchemaViewNode> GenerateNodes()
		{
			return new ReadOnlyCollection<SchemaViewNode>(SchemaView.GenerateNodes(this, this.EnabledItems, null).ToList());
		}
	}
}

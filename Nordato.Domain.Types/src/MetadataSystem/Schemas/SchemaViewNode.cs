/*
 * Tree node that links a schema item to its path within a view and holds a read-only child list.
 * Only Path can be replaced after construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	public class SchemaViewNode
	{
		private readonly SchemaView schemaView;

		private readonly SchemaItem schemaItem;

		private readonly ReadOnlyCollection<SchemaViewNode> children;

		public SchemaViewNode(SchemaView view, MetaPath path, SchemaItem item, IEnumerable<SchemaViewNode> children)
		{
			this.schemaView = view;
			this.Path = path;
			this.schemaItem = item;
			// Building a node writes the path into the shared SchemaItem, so the last node built
			// for an item decides its FullPath.
			this.schemaItem.FullPath = path.FullPath;

			// Materializing here forces the lazy child sequence, building the entire subtree at
			// once.
			this.children = new ReadOnlyCollection<SchemaViewNode>(children.ToList());
		}

		public SchemaView SchemaView
		{
			get { return this.schemaView; }
		}

		public MetaPath Path { get; set; }

		public SchemaItem SchemaItem
		{
			get { return this.schemaItem; }
		}

		public ReadOnlyCollection<SchemaViewNode> Nodes
		{
			get { return this.children; }
		}

		public override string ToString()
		{
			return $"Node FullPath: {this.Path.FullPath} ChildCount: {this.children.Count}";
		}
	}
}

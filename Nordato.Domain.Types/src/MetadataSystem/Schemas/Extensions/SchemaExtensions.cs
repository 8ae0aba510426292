/*
 * Lookup helpers over schemas. FindSchemaItem matches an exact, case-sensitive name and returns
 * null when the item list is null or nothing matches. Find walks the view's node tree through
 * child Nodes and returns the first node whose path equals the given path.
 */
using System;
using System.Linq;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.MetadataSystem.Schemas.Extensions
{
	public static class SchemaExtensions
	{
		public static SchemaItem FindSchemaItem(this Schema instance, string name)
		{
			if (instance.SchemaItems != null)
			{
				return instance.SchemaItems.FirstOrDefault(item => String.Equals(name, item.Name));
			}

			return null;
		}

		/// <summary>
		/// Searches the SchemaViewNode structures for a node matching the input path
		/// </summary>
		public static SchemaViewNode Find(this SchemaView instance, MetaPath path)
		{
			return instance.SchemaViewNodes.Recurse(node => node.Nodes).FirstOrDefault(n => n.Path.Equals(path));
		}
	}
}

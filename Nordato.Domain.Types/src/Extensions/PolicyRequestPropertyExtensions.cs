/*
 * Builds dotted full names for the nodes of a PolicyRequestProperty tree. GetChildParentMappings
 * walks the tree once from a starting node and records each descendant's parent. GetFullName then
 * climbs that map from a node upward, putting each ancestor's name in front. The map must be built
 * from the top of the tree the node belongs to, or the name stops early.
 */
using System.Collections.Generic;
using Nordato.Common.Comparers;

namespace Nordato.Domain.Types.Extensions
{
	public static class PolicyRequestPropertyExtensions
	{
		/// <summary>
		/// Gets the full name of the property (e.g. "parentName.grandparentName.prop"), by
		/// using the supplied childParentMappings dictionary.
		/// </summary>
		public static string GetFullName(this PolicyRequestProperty instance, IDictionary<PolicyRequestProperty, PolicyRequestProperty> childParentMappings)
		{
			string result = instance.Name;
			PolicyRequestProperty currentProp = instance;

			do
			{
				// When no parent is found, TryGetValue sets currentProp to null, which ends the
				// loop. For example, c under b under a gives "b.c" and then "a.b.c"; a node with
				// no entry in the map yields just its own name.
				if (childParentMappings.TryGetValue(currentProp, out currentProp))
				{
					result = currentProp.Name + "." + result;
				}
			}
			while (currentProp != null);

			return result;
		}

		/// <summary>
		/// Build a dictionary of child PolicyRequestProperty to parent PolicyRequestProperty
		/// </summary>
		public static IDictionary<PolicyRequestProperty, PolicyRequestProperty> GetChildParentMappings(this PolicyRequestProperty instance)
		{
			// Keys compare by reference, so two distinct property objects with equal values stay
			// separate entries. Add throws if the same instance occurs twice in the tree.
			Dictionary<PolicyRequestProperty, PolicyRequestProperty> result = new Dictionary<PolicyRequestProperty, PolicyRequestProperty>(new ObjectReferenceEqualityComparer<PolicyRequestProperty>());
			FillChildParentMappings(instance, result);

			return result;
		}

		private static void FillChildParentMappings(PolicyRequestProperty parentProperty, Dictionary<PolicyRequestProperty, PolicyRequestProperty> result)
		{
			if (parentProperty.SubProperties != null && parentProperty.SubProperties.Count > 0)
			{
				foreach (PolicyRequestProperty childProp in parentProperty.SubProperties)
				{
					result.Add(childProp, parentProperty);
					FillChildParentMappings(childProp, result);
				}
			}
		}
	}
}

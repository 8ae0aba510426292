/*
 * Static helpers that address nodes in a PolicyRequestProperty tree by dotted names such as
 * "a.b.c", where each segment must equal a sub-property's Name exactly. Find walks the tree one
 * segment at a time. GetValue returns the found node's Value or a fallback. SetValue walks the
 * same way but can create missing nodes before it assigns the value. The protected constructor
 * keeps the class from being created directly while still allowing derivation.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nordato.Domain.Types.Policy
{
	public class PolicyPropertyPath
	{
		protected PolicyPropertyPath()
		{
		}

		/// <summary>
		/// Returns everything before the last dot, so "a.b.c" gives "a.b". A name without a dot
		/// comes back unchanged.
		/// </summary>
		public static string GetParentPropertyName(string property)
		{
			var parentName = property;
			var index = property.LastIndexOf(".", System.StringComparison.Ordinal);
			if (index != -1)
			{
				parentName = property.Substring(0, index);
			}

			return parentName;
		}

		/// <summary>
		/// Returns everything after the first dot, so "a.b.c" gives "b.c". A name without a dot
		/// gives null.
		/// </summary>
		public static string GetChildFullName(string fullName)
		{
			string childName = null;
			var index = fullName.IndexOf(".", System.StringComparison.Ordinal);
			if (index != -1)
			{
				childName = fullName.Substring(index + 1);
			}

			return childName;
		}

		public static PolicyRequestProperty Find(PolicyRequestProperty rootProperty, string fullName)
		{
			// A full match on the root's own name returns the root. Otherwise the first segment is
			// dropped without being compared to the root's name. So "req.x.y" searches for x.y
			// under the root, and a bare "x" returns null.
			if (string.Equals(rootProperty.Name, fullName))
			{
				return rootProperty;
			}

			var propertyName = GetChildFullName(fullName);
			if (propertyName == null)
			{
				return null;
			}

			return Find(rootProperty.SubProperties, propertyName);
		}

		public static PolicyRequestProperty Find(IList<PolicyRequestProperty> properties, string fullName)
		{
			PolicyRequestProperty currentProperty = null;
			// Every segment has to match. A null sub-property list or a name that is not found
			// ends the loop early, and the index check below then returns null.
			var localNames = fullName.Split(new[] { '.' });
			var index = 0;
			var subProperties = properties;
			while (index < localNames.Length)
			{
				if (subProperties == null)
				{
					break;
				}

				currentProperty = subProperties.FirstOrDefault(prop => string.Equals(prop.Name, localNames[index]));
				if (currentProperty == null)
				{
					break;
				}

				subProperties = currentProperty.SubProperties;
				++index;
			}

			if (index != localNames.Length)
			{
				return null;
			}

			return currentProperty;
		}

		public static string GetValue(PolicyRequestProperty rootProperty, string fullName, string alternateValue = null)
		{
			var property = Find(rootProperty, fullName);
			return property == null
				? alternateValue
				: property.Value;
		}

		public static string GetValue(IList<PolicyRequestProperty> properties, string fullName, string alternateValue = null)
		{
			var property = Find(properties, fullName);
			return property == null
				? alternateValue
				: property.Value;
		}

        public static void SetValue(PolicyRequestProperty rootProperty, string fullName, string value, bool createPropertyIfNotExist = false)
        {
            // Empty segments are dropped, so "a..b" and ".a.b" both mean a.b, and a path made only
            // of dots does nothing. Find keeps empty segments instead.
            var propertyNames = fullName.Split(new[] {"."}, System.StringSplitOptions.RemoveEmptyEntries);
            if (propertyNames.Length == 0)
            {
                return;
            }
            
            // Here the first segment is looked up among rootProperty's sub-properties.
            // Find(rootProperty, ...) instead treats the first segment as the root's own name.
            var currentProperty = rootProperty;
            PolicyRequestProperty targetProperty = null;
           
            if (currentProperty != null)
            {
                for (var i = 0; i < propertyNames.Length; i++)
                {
                    var currentPropertyName = propertyNames[i];
                    // Each segment is looked up and created under the property found for the
                    // previous segment.
                    var subProperty =
                        currentProperty.SubProperties.FirstOrDefault(property => property.Name == currentPropertyName);
                    if (subProperty == null)
                    {
                        // Without creation, a missing segment leaves targetProperty null, and
                        // nothing is assigned.
                        if (!createPropertyIfNotExist)
                        {
                            break;
                        }

                        var newProperty = new PolicyRequestProperty(currentPropertyName);
                        currentProperty.SubProperties.Add(newProperty);
                        subProperty = newProperty;
                    }
            
                    // If subProperty is not null and we are at the last index, set the target property
                
                    if (subProperty != null && (i == (propertyNames.Length - 1)))
                    {
                        targetProperty = subProperty;
                    }

                    currentProperty = subProperty;
                }
            }

            // If rootProperty is null or the path does not resolve, the value is ignored without
            // an error.
            if (targetProperty != null)
            {
                targetProperty.Value = value;
            }
        }
    }
}

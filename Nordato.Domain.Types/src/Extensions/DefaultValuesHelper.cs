/*
 * Assigns each public property the value of its DefaultValueAttribute. One overload sets the
 * static properties of a Type and the other sets the instance properties of an object, and both
 * use ApplyDefaultValues. Properties without the attribute are left as they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Nordato.Domain.Types.Extensions
{
	public static class DefaultValuesHelper
	{
		public static void ApplyDefaults(this Type type)
		{
			DebugExtensions.CheckNotNull(type, "instance");
			PropertyInfo[] properties = type.GetProperties(BindingFlags.Static | BindingFlags.Public);
			ApplyDefaultValues(null, properties);
		}

		public static void ApplyDefaults(this object instance)
		{
			DebugExtensions.CheckNotNull(instance, "instance");
			PropertyInfo[] properties = instance.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
			ApplyDefaultValues(instance, properties);
		}

		private static void ApplyDefaultValues(object instance, IEnumerable<PropertyInfo> props)
		{
			foreach (PropertyInfo property in props)
			{
				var attribute = property.GetCustomAttributes(typeof(DefaultValueAttribute), false).FirstOrDefault() as DefaultValueAttribute;
				if (attribute == null)
				{
					continue;
				}

				// Any failure to parse or set a value is swallowed, so that property keeps its
				// current value and the loop moves on to the next one.
				try
				{
					object value = attribute.Value;
					// A null value, or one already of the property's type, is assigned as it is.
					// Otherwise it is parsed from its string form, for example "Red" for an enum
					// or "01:30:00" for a TimeSpan (90 minutes, in constant format), or converted
					// with the invariant culture.
					if (value != null && !property.PropertyType.IsInstanceOfType(value))
					{
						if (property.PropertyType.IsEnum)
						{
							value = Enum.Parse(property.PropertyType, string.Empty + value);
						}
						else if (property.PropertyType == typeof(Guid))
						{
							value = Guid.Parse(string.Empty + value);
						}
						else if (property.PropertyType == typeof(DateTime))
						{
							value = DateTime.Parse(string.Empty + value);
						}
						else if (property.PropertyType == typeof(TimeSpan))
						{
							value = TimeSpan.ParseExact(string.Empty + value, "c", null);
						}
						else
						{
							value = Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture);
						}
					}

					if (instance == null)
					{
						property.SetValue(null, value, BindingFlags.Static, null, null, CultureInfo.InvariantCulture);
					}
					else
					{
						property.SetValue(instance, value, BindingFlags.Instance, null, null, CultureInfo.InvariantCulture);
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}

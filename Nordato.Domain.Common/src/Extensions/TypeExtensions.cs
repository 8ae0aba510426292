/*
 * Reflection helpers that read attributes from enum members and other members, map an interface
 * method to the class method that implements it, and test whether a type exposes a public method
 * or property by name. GetEnumDescription, GetEnumLicensedFeature and
 * GetLicensedVersionFromProductVersion all build on GetEnumValueAttribute and fall back to the
 * value's text or null when the attribute is absent. HasMethodOrProperty combines HasMethod and
 * HasProperty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Extensions
{
	public static class TypeExtensions
	{
		/// <summary>Gets the attribute value.</summary>
		/// <typeparam name="T">Any Attribute Type</typeparam>
		/// <param name="enumValue">The enumValue.</param>
		/// <returns>Returns the Attribute Type specified by T</returns>
		public static T GetEnumValueAttribute<T>(this object enumValue)
			where T : Attribute
		{
			T attribute = default(T);
			if (enumValue != null)
			{
				// Enum members are public static fields named by ToString, so the field is found
				// by that text; only the first matching attribute is used, and base attributes are
				// not searched. A flags combination such as "A, B" or an undefined number has no
				// such field, and GetField then returns null, so this line throws
				// NullReferenceException.
				var customAttribute = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(typeof(T), false);
				if (customAttribute.Length > 0)
				{
					attribute = (T)customAttribute[0];
				}
			}
			return attribute;
		}

		/// <summary>Gets the class method info from interface method info.</summary>
		/// <param name="targetType">The target type whoes interface is to be inspected.</param>
		/// <param name="interfaceMethod">The interface method.</param>
		/// <returns>The MethodInfo that implements the target interface method.</returns>
		public static MethodInfo GetClassMethodInfoFromInterfaceMethodInfo(this Type targetType, MethodInfo interfaceMethod)
		{
			MethodInfo targetMethod = null;
			if (interfaceMethod.DeclaringType != null)
			{
				// GetInterfaceMap throws ArgumentException when targetType does not implement the
				// declaring interface.
				var interfaceMap = targetType.GetInterfaceMap(interfaceMethod.DeclaringType);

				// InterfaceMethods and TargetMethods are parallel arrays, so the index found here
				// selects the implementing method; an index of -1 leaves the result null.
				var methodInfoIndex = Array.IndexOf(interfaceMap.InterfaceMethods, interfaceMethod);

				if (methodInfoIndex >= 0)
				{
					targetMethod = interfaceMap.TargetMethods[methodInfoIndex];
				}
			}
			return targetMethod;
		}

		/// <summary>Gets the attribute value.</summary>
		/// <typeparam name="T">Custom Attribute Type</typeparam>
		/// <param name="memberInfo">The memberInfo.</param>
		public static T GetAttribute<T>(this MemberInfo memberInfo)
			where T : Attribute
		{
			T attribute = default(T);
			// Passing true also searches inherited attributes.
			var customAttributes = memberInfo.GetCustomAttributes(typeof(T), true);
			if (customAttributes.Length > 0)
			{
				attribute = (T)customAttributes[0];
			}
			return attribute;
		}

		public static IEnumerable<T> GetAttributes<T>(this MemberInfo memberInfo)
			where T : Attribute
		{
			var customAttributes = memberInfo.GetCustomAttributes(typeof(T), true);
			// Returns every matching attribute as a list, which is empty when there are none.
			return customAttributes.Cast<T>().ToList();
		}

		/// <summary>Gets the attribute property.</summary>
		/// <typeparam name="T">Custom Attribute Type</typeparam>
		/// <param name="propertyInfo">The propertyInfo.</param>
		public static T GetAttribute<T>(this PropertyInfo propertyInfo)
			where T : Attribute
		{
			T attribute = default(T);
			// Overload resolution picks this version for PropertyInfo arguments; its body matches
			// the MemberInfo version.
			object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(T), true);
			if (customAttributes.Length > 0)
			{
				attribute = (T)customAttributes[0];
			}
			return attribute;
		}

		/// <summary>
		/// Returns the Enum Value Attribute
		/// </summary>
		public static string GetEnumDescription(this object enumValue)
		{
			var attribute = GetEnumValueAttribute<DescriptionAttribute>(enumValue);
			if (attribute != null)
			{
				return attribute.Description;
			}
			// Without a DescriptionAttribute the member's name is returned, so a member named
			// Active yields "Active".
			return enumValue.ToString();
		}

		public static ProductFeature GetEnumLicensedFeature(this object enumValue, NordatoProduct nordatoProduct)
		{
			ProductFeature feature = null;
			var attribute = enumValue.GetEnumValueAttribute<LicensedFeatureAttribute>();
			// The feature is returned only when the attribute lists the given product; otherwise
			// the result is null even if the attribute exists.
			if (attribute != null && attribute.NordatoProducts.Contains(nordatoProduct))
			{
				feature = attribute.ProductFeature;
			}
			return feature;
		}

		public static LicensedProductVersion GetLicensedVersionFromProductVersion(this object enumValue)
		{
			LicensedProductVersion licensedVersion = null;
			var attribute = enumValue.GetEnumValueAttribute<LicenseProductVersionAttribute>();
			if (attribute != null)
			{
				licensedVersion = attribute.LicensedProductVersion;
			}
			return licensedVersion;
		}

		public static bool HasMethod(this Type targetType, string methodName)
		{
			// GetMethod finds public methods only and throws AmbiguousMatchException when several
			// overloads share the name.
			var method = targetType.GetMethod(methodName);
			return (method != null);
		}

		public static bool HasProperty(this Type targetType, string propertyName)
		{
			var property = targetType.GetProperty(propertyName);
			return (property != null);
		}

		public static bool HasMethodOrProperty(this Type targetType, string methodOrPropertyName)
		{
			var hasMethodOrPropertyName = targetType.HasMethod(methodOrPropertyName);
			if (!hasMethodOrPropertyName)
			{
				hasMethodOrPropertyName = targetType.HasProperty(methodOrPropertyName);
			}
			return hasMethodOrPropertyName;
		}
	}
}

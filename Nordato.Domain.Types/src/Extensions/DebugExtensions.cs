/*
 * Null checks that name their caller in the exception. CheckNotNull finds the method that called
 * it and formats that method with ToDebugString as "Namespace.Type.Method.param" or
 * "Namespace.Type.Method(...)".
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Nordato.Domain.Types.Extensions
{
	public static class DebugExtensions
	{
		public static void AssertNotNull(this object instance, string message = null)
		{
		}

		public static void CheckNotNull(this object instance)
		{
			if (instance == null)
			{
				throw new NullReferenceException(ToDebugString(GetCallingMethod(), null));
			}
		}

		public static void CheckNotNull(this object instance, string paramName)
		{
			if (instance == null)
			{
				throw new ArgumentNullException(ToDebugString(GetCallingMethod(), paramName));
			}
		}

		public static string ToDebugString(this MethodBase instance, string paramName = null)
		{
			string methodName = instance.DeclaringType.FullName + "." + instance.Name;
			if (!string.IsNullOrEmpty(paramName))
			{
				return methodName + "." + paramName;
			}

			return methodName + "(...)";
		}

		/// <summary>
		/// Frame 0 is this method and frame 1 is CheckNotNull, so frame 2 is the method that called
		/// CheckNotNull.
		/// </summary>
		private static MethodBase GetCallingMethod()
		{
			return new StackTrace().GetFrame(2).GetMethod();
		}
	}
}

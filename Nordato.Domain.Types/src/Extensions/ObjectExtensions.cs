/*
 * Null-tolerant helpers. IfNotNull maps or acts on an instance only when it is non-null.
 * EqualsSafe compares using the left side's Equals and treats two nulls as equal.
 */
using System;

namespace Nordato.Domain.Types.Extensions
{
	public static class ObjectExtensions
	{
		public static TOut IfNotNull<TIn, TOut>(this TIn instance, Func<TIn, TOut> func, Func<TOut> alternate = null) where TIn : class
		{
			if (instance != null)
			{
				return func(instance);
			}

			if (alternate != null)
			{
				return alternate();
			}

			// With a null instance and no alternate, the result is the default of TOut, for
			// example 0 for int.
			return default(TOut);
		}

		public static TIn IfNotNull<TIn>(this TIn instance, Action<TIn> action) where TIn : class
		{
			if (instance != null)
			{
				action(instance);
			}

			// Returns the instance, whether or not the action ran.
			return instance;
		}

		public static bool EqualsSafe<T>(this T instance, T other) where T : class
		{
			if (instance != null)
			{
				return instance.Equals(other);
			}

			return other == null;
		}
	}
}

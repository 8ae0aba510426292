/*
 * Collection helpers that check their arguments with CheckNotNull: removal by predicate, a ForEach
 * for any sequence, and Recurse, which flattens a tree depth-first into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordato.Domain.Types.Extensions
{
	public static class ListExtensions
	{
		public static void RemoveAll<T>(this ICollection<T> instance, Func<T, bool> predicate)
		{
			DebugExtensions.CheckNotNull(instance);
			DebugExtensions.CheckNotNull(predicate);

			// The matches are copied to an array first, so the collection is not changed while
			// Where is still reading it.
			foreach (T item in instance.Where(predicate).ToArray())
			{
				instance.Remove(item);
			}
		}

		public static void ForEach<T>(this IEnumerable<T> instance, Action<T> action)
		{
			DebugExtensions.CheckNotNull(instance);
			DebugExtensions.CheckNotNull(action);

			foreach (T item in instance)
			{
				action(item);
			}
		}

		public static IEnumerable<T> Recurse<T>(this T instance, Func<T, IEnumerable<T>> returnChildren) where T : class
		{
			DebugExtensions.CheckNotNull(instance);
			DebugExtensions.CheckNotNull(returnChildren);

			var allItems = new List<T> { instance };
			IEnumerable<T> children = returnChildren(instance);
			if (children != null)
			{
				RecurseToCollection(children, returnChildren, allItems);
			}

			return allItems;
		}

		public static IEnumerable<T> Recurse<T>(this IEnumerable<T> instance, Func<T, IEnumerable<T>> returnChildren) where T : class
		{
			DebugExtensions.CheckNotNull(instance);
			DebugExtensions.CheckNotNull(returnChildren);

			var allItems = new List<T>();
			RecurseToCollection(instance, returnChildren, allItems);
			return allItems;
		}

		/// <summary>
		/// Adds each non-null item and then its descendants before the next sibling, so A with
		/// children B and C, where B has child D, yields A, B, D, C. A null children list is
		/// skipped. No visited set is kept, so the child relation must not loop back.
		/// </summary>
		private static void RecurseToCollection<T>(this IEnumerable<T> instance, Func<T, IEnumerable<T>> returnChildren, ICollection<T> allItems) where T : class
		{
			foreach (T item in instance)
			{
				if (item != null)
				{
					allItems.Add(item);
					IEnumerable<T> children = returnChildren(item);
					if (children != null)
					{
						RecurseToCollection(children, returnChildren, allItems);
					}
				}
			}
		}
	}
}

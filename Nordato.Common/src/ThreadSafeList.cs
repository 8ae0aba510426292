using System.Collections.Generic;
using System.Linq;

namespace Nordato.Common
{
    /// <summary>
    /// A simple thread safe list.
    /// Note: This list should ONLY be accessed through the methods in this class.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ThreadSafeList<T>
    {
        private readonly List<T> list = new List<T>();
        /// <summary>
        /// This lock object is private, so outside code cannot take this lock.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// Adds an item to the list
        /// </summary>
        /// <param name="value">The item to add</param>
        public void Add(T value)
        {
            lock (sync)
            {
                list.Add(value);
            }
        }

        /// <summary>
        /// Returns the FirstOrDefault the item in the list that matched the given predicate expressoin
        /// </summary>
        /// <param name="predicate">The comparison expression</param>
        /// <returns>FirstOrDefault item in the list or null</returns>
        public T FirstOrDefault(System.Func<T, bool> predicate)
        {
            lock (sync)
            {
                // The predicate runs while the lock is held, so a slow predicate blocks every
                // other call. With no match this returns default(T), which is null only for
                // reference types.
                return list.FirstOrDefault(predicate);
            }
        }
        /// <summary>
        /// Returns a copy of the list
        /// </summary>
        /// <returns></returns>
        public IEnumerable<T> ToList()
        {
            lock (sync)
            {
                // The copy is taken under the lock so callers can enumerate it freely. It is
                // shallow and does not see later changes.
                return list.ToList();
            }
        }

        /// <summary>
        /// Removes all items in the list
        /// </summary>
        public void Clear()
        {
            lock (sync)
            {
                list.Clear();
            }
        }

    }
}

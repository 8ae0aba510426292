/*
 * Keeps a string-keyed bag of objects per instance, reached through IHaveRuntimeData or the static
 * helpers. The indexer never stores null: assigning null removes the key, and reading a missing
 * key gives null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// A placeholder for arbitrary data to attach to certain types
    /// </summary>
    public class RuntimeData : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                object value;
                data.TryGetValue(key, out value);
                return value;
            }
            set
            {
                if (value != null)
                    data[key] = value;
                else
                    data.Remove(key);
            }
        }

        /// <summary>
        /// Returns fallback when the key is missing or holds null; a stored value of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public T Get<T>(string key, T fallback = default(T))
        {
            object value;
            if (data.TryGetValue(key, out value) && value != null)
            {
                return (T)value;
            }
            return fallback;
        }

        public void Clear(string key)
        {
            data.Remove(key);
        }

        /// <summary>
        /// Unlike the indexer, throws ArgumentException on a duplicate key and can store null,
        /// which Get then reports as the fallback.
        /// </summary>
        public void Add(string key, object value)
        {
            data.Add(key, value);
        }

        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return data.GetEnumerator();
        }

        /// <summary>
        /// Requires a non-null instance; reads through its RuntimeData with the same fallback rules
        /// as Get.
        /// </summary>
        public static T GetRuntimeData<T>(IHaveRuntimeData instance, string key, T fallback = default(T))
        {
            return instance.RuntimeData.Get(key, fallback);
        }

        public static void SetRuntimeData<T>(IHaveRuntimeData instance, string key, T value)
        {
            instance.RuntimeData[key] = value;
        }
    }
}

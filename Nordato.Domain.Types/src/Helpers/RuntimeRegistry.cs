using System.Collections;
using System.Collections.Generic;

namespace Nordato.Domain.Types.Helpers
{
    /// <summary>
    /// A keyed store of values registered at run time.
    /// </summary>
    public interface IRegistry<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        void Register(TKey key, TValue value);

        bool TryGet(TKey key, out TValue value);
    }

    /// <summary>
    /// One shared registry per key and value type. Registering a key again replaces its value;
    /// enumeration runs in registration order over a snapshot.
    /// </summary>
    public sealed class RuntimeRegistry<TKey, TValue> : IRegistry<TKey, TValue>
    {
        /// <summary>
        /// Each closed generic type has its own static field, so RuntimeRegistry&lt;string, int&gt;
        /// and RuntimeRegistry&lt;string, long&gt; are separate registries.
        /// </summary>
        private static readonly RuntimeRegistry<TKey, TValue> instance = new RuntimeRegistry<TKey, TValue>();

        private readonly object sync = new object();
        /// <summary>
        /// A null key throws ArgumentNullException from the dictionary.
        /// </summary>
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();
        private readonly List<TKey> order = new List<TKey>();

        private RuntimeRegistry() { }

        public static RuntimeRegistry<TKey, TValue> Instance
        {
            get { return instance; }
        }

        public void Register(TKey key, TValue value)
        {
            lock (sync)
            {
                // A key joins order only on its first registration, so a re-registered key keeps
                // its original position.
                if (!values.ContainsKey(key))
                {
                    order.Add(key);
                }
                values[key] = value;
            }
        }

        public bool TryGet(TKey key, out TValue value)
        {
            lock (sync)
            {
                return values.TryGetValue(key, out value);
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            var snapshot = new List<KeyValuePair<TKey, TValue>>();
            lock (sync)
            {
                foreach (var key in order)
                {
                    // Keys and values are read under one lock, so the snapshot matches a single
                    // state of the registry.
                    snapshot.Add(new KeyValuePair<TKey, TValue>(key, values[key]));
                }
            }
            // The enumerator runs outside the lock, so a caller may Register while enumerating
            // without affecting this snapshot.
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

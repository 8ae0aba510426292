/*
 * Stores the dynamic members of a NotifyingDynamicObject in a dictionary and queues a change
 * notice for its owner with the shared NotificationManager on every write. The owner's
 * PropertyChanged handlers receive that notice only when RaisePending runs.
 */
using Nordato.Runtime.Utilities;
using System.Collections.Generic;

namespace Nordato.Runtime.Utilities
{
    public class NotifyingDynamicMemberSet
    {
        private readonly NotifyingDynamicObject owner;
        private readonly Dictionary<string, object> members = new Dictionary<string, object>();

        public NotifyingDynamicMemberSet(NotifyingDynamicObject owner)
        {
            this.owner = owner;
        }

        public IEnumerable<string> Keys
        {
            get
            {
                return members.Keys;
            }
        }

        public object this[string key]
        {
            get
            {
                object result;
                // A missing key reads as null, the same as a member set to null; use TryGetValue
                // to tell the two apart.
                members.TryGetValue(key, out result);
                return result;
            }
            set
            {
                members[key] = value;
                OnChanged(key);
            }
        }

        public bool TryGetValue(string key, out object result)
        {
            return members.TryGetValue(key, out result);
        }

        private void OnChanged(string key)
        {
            NotificationManager.Current.Pend(owner, key);
        }
    }
}

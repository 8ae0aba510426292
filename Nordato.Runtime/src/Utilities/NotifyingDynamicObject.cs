/*
 * Lets dynamic code read and write named members on an object that reports changes, and defers
 * part of that reporting to a queue. A dynamic assignment first raises the cancellable
 * PropertyChanging. If the change is not cancelled, it stores the value in a
 * NotifyingDynamicMemberSet, which queues a notice with NotificationManager, and then raises
 * PropertyChanged at once. NotificationManager.RaisePending later raises the queued notices
 * through RaiseOnChange, so one assignment can produce two PropertyChanged events.
 */
using Nordato.Runtime.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;

namespace Nordato.Runtime.Utilities
{
    /// <summary>
    /// Provides a base class for instances of dynamic types that need to provide notification events.
    /// </summary>
    /// <remarks>Inherit from this type whenever simple event notification and dynamic member access is needed
    /// </remarks>
    public class NotifyingDynamicObject : DynamicObject, INotifyPropertyChanged, INotifyPropertyChangingWithCancel
    {
        private readonly NotifyingDynamicMemberSet members;
        public NotifyingDynamicObject()
        {
            members = new NotifyingDynamicMemberSet(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal NotifyingDynamicMemberSet DynamicMembers
        {
            get
            {
                return members;
            }
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return members.Keys;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return members.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // A cancelled change leaves the member as it was. True is still returned, so a dynamic
            // assignment does not throw when the change is cancelled.
            if (OnPropertyChanging(this, new PropertyChangingWithCancelEventArgs(binder.Name)))
            {
                members[binder.Name] = value;
                OnPropertyChanged(this, new PropertyChangedEventArgs(binder.Name));
            }
            return true;
        }

        protected void Set(string name, object value)
        {
            // Set and the Get methods call TrySetMember and TryGetMember directly, where only the
            // binder's Name is read, so derived classes get the same change events as dynamic
            // callers.
            this.TrySetMember(new NotifyingDynamicObject.SimpleSetMemberBinder(name), value);
        }

        protected object Get(string name)
        {
            object result;
            this.TryGetMember(new NotifyingDynamicObject.SimpleGetMemberBinder(name), out result);
            return result;
        }

        /// <summary>
        /// The alternate is used only when the name was never set. A member stored as null goes
        /// through the cast as is, and a stored value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        protected T Get<T>(string name, T alternate)
        {
            object result;
            if (!this.TryGetMember(new NotifyingDynamicObject.SimpleGetMemberBinder(name), out result))
            {
                result = alternate;
            }
            return (T)result;
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(sender, args);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void RaiseOnChange(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public class SimpleGetMemberBinder : GetMemberBinder
        {
            public SimpleGetMemberBinder(string name)
                : base(name, true)
            {
            }

            public override DynamicMetaObject FallbackGetMember(DynamicMetaObject target, DynamicMetaObject errorSuggestion)
            {
                return null;
            }
        }

        public event PropertyChangingWithCancelHandler PropertyChanging;

        protected virtual bool OnPropertyChanging(object sender, PropertyChangingWithCancelEventArgs eventArgs)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(sender, eventArgs);
                // All handlers run before IsCancelled is read, so the value left by the last
                // handler decides. With no handlers, the change always goes ahead.
                return !eventArgs.IsCancelled;
            }
            return true;
        }

        public class SimpleSetMemberBinder : SetMemberBinder
        {
            public SimpleSetMemberBinder(string name)
                : base(name, true)
            {
            }

            public override DynamicMetaObject FallbackSetMember(DynamicMetaObject target, DynamicMetaObject value, DynamicMetaObject errorSuggestion)
            {
                return null;
            }
        }
    }

    internal class NotificationManager
    {
        private struct Event
        {
            /// <summary>
            /// Held through WeakReference; Raise skips the instance when IsAlive is false.
            /// </summary>
            public readonly Nordato.Domain.Types.Helpers.WeakReference<NotifyingDynamicObject> Instance;
            public readonly string KeyName;

            public Event(NotifyingDynamicObject instance, string keyName)
            {
                this.Instance = instance;
                this.KeyName = keyName;
            }
            internal void Raise()
            {
                if (this.Instance.IsAlive)
                {
                    this.Instance.Target.RaiseOnChange(this.KeyName);
                }
            }
        }

        /// <summary>
        /// Created on the first access to Current, then shared by all NotifyingDynamicMemberSet
        /// instances.
        /// </summary>
        private static NotificationManager _current;
        private List<Event> events = new List<Event>();

        public void RaisePending()
        {
            List<Event> eventToRaise = null;
            lock (typeof(NotificationManager))
            {
                // The pending list is swapped out under the lock and raised outside it, so
                // handlers and other threads can Pend new changes in the meantime. Those new
                // changes wait for the next RaisePending call.
                eventToRaise = events;
                events = new List<Event>();
            }

            foreach (var e in eventToRaise)
            {
                // Notices are raised in the order they were pended and are not merged, so two
                // writes to the same key give two events.
                e.Raise();
            }

            eventToRaise.Clear();
        }

        public void Pend(NotifyingDynamicObject instance, string propertyName)
        {
            lock (typeof(NotificationManager))
            {
                this.events.Add(new Event(instance, propertyName));
            }
        }

        public static NotificationManager Current
        {
            get
            {
                lock (typeof(NotificationManager))
                {
                    return _current ?? (_current = new NotificationManager());
                }
            }
        }
    }
}

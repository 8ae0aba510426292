/*
 * Supplies the common base for runtime metadata nodes. RuntimeObject gives every instance a new
 * identifier, an attached RuntimeData object and property-change notifications that can be held
 * back and replayed. MetaNode adds the owning container, the node's path, two obligation lists and
 * a hook that runs whenever the definition is replaced. Derived nodes call OnPropertyChanged for
 * their own properties and can wrap bulk updates in SuspendPropertyChanges and
 * ResumePropertyChanges.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Policy;

namespace Nordato.Runtime.MetadataSystem.Data
{
    public abstract class RuntimeObject : IHaveRuntimeData, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool notificationsSuspended;

        /// <summary>
        /// Reachable only through the explicit IHaveRuntimeData implementation.
        /// </summary>
        private readonly RuntimeData runtimeData = new RuntimeData();

        /// <summary>
        /// Guards notificationsSuspended and propertiesChanged, so queuing and replaying names do
        /// not interleave across threads.
        /// </summary>
        private readonly object syncLock = new object();

        /// <summary>
        /// Names queued while notifications are suspended, each stored once.
        /// </summary>
        private readonly System.Collections.Generic.List<string> propertiesChanged = new System.Collections.Generic.List<string>();

        protected RuntimeObject()
        {
            RuntimeId = Guid.NewGuid();
        }

        public Guid RuntimeId { get; private set; }

        public virtual string Name { get; set; }

        RuntimeData IHaveRuntimeData.RuntimeData
        {
            get { return runtimeData; }
        }

        /// <summary>
        /// Both defaults are false; derived nodes can override them to report editing or read-only
        /// state.
        /// </summary>
        public virtual bool IsEditing
        {
            get { return false; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        protected void SuspendPropertyChanges()
        {
            lock (syncLock)
            {
                notificationsSuspended = true;
            }
        }

        /// <summary>
        /// Clears the suspended flag and raises PropertyChanged for each queued name, in the order
        /// the names were first queued, while still holding the lock.
        /// </summary>
        protected void ResumePropertyChanges()
        {
            lock (syncLock)
            {
                notificationsSuspended = false;

                foreach (var property in propertiesChanged)
                {
                    RaisePropertyChanged(property);
                }
            }
        }

        /// <summary>
        /// While notifications are suspended, repeated changes to one property collapse into a
        /// single queued name; otherwise the event is raised at once.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            lock (syncLock)
            {
                if (notificationsSuspended)
                {
                    if (!propertiesChanged.Contains(propertyName))
                    {
                        propertiesChanged.Add(propertyName);
                    }
                }
                else
                {
                    RaisePropertyChanged(propertyName);
                }
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Base node class for metadata items (Fields and Containers).
    /// </summary>
    public class MetaNode : RuntimeObject
    {
        /// <summary>
        /// Backing field, so that every assignment through the Definition setter runs
        /// OnDefinitionChanged.
        /// </summary>
        private object definition;

        public MetaNode(MetadataContainer container, MetaPath path)
        {
            Container = container;
            Path = path;
            // Both obligation lists start empty; HasUserVisibleObligations reads the count of the
            // second one.
            Obligations = new ObservableCollection<PolicyObligation>();
            UserVisibleObligations = new ObservableCollection<PolicyObligation>();
        }

        /// <summary>
        /// Gets the parent container object.
        /// </summary>
        public MetadataContainer Container { get; private set; }

        /// <summary>
        /// Gets the path this item is located at.
        /// </summary>
        public MetaPath Path { get; internal set; }

        /// <summary>
        /// Gets the definition attached to this item.
        /// </summary>
        public object Definition
        {
            get { return definition; }
            protected set
            {
                definition = value;
                OnDefinitionChanged();
            }
        }

        public ObservableCollection<PolicyObligation> Obligations { get; private set; }

        public bool HasUserVisibleObligations
        {
            get { return UserVisibleObligations.Count > 0; }
        }

        public ObservableCollection<PolicyObligation> UserVisibleObligations { get; private set; }

        /// <summary>
        /// Empty by default; it runs after every Definition assignment, including one that assigns
        /// the same value or null.
        /// </summary>
        protected virtual void OnDefinitionChanged()
        {
        }

        /// <summary>
        /// Compares ignoring case with ordinal rules; two null names match.
        /// </summary>
        public bool NameMatches(string name)
        {
            return string.Equals(Name, name, StringComparison.OrdinalIgnoreCase);
        }
    }
}

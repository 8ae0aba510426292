namespace Nordato.Runtime.Events.Metadata
{
    using System;
    using MetadataSystem.Data;

    /// <summary>
    /// Base class which should be used for all events which relate to metadata objects
    /// </summary>
    public class RuntimeObjectEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Event args which relate to an existing <see cref="Container"/> being loaded
    /// </summary>
    public class ContainerEventArgs : RuntimeObjectEventArgs
    {
        /// <summary>
        /// Read only after construction, so one instance always refers to the same container.
        /// </summary>
        private readonly Guid containerRuntimeId;

        /// <summary>
        /// Constructor for ContainerEventArgs
        /// </summary>
        /// <param name="containerRuntimeId">The container runtime id.</param>
        public ContainerEventArgs(Guid containerRuntimeId)
        {
            this.containerRuntimeId = containerRuntimeId;
        }

        /// <summary>
        /// Gets the container runtime ID.
        /// </summary>
        /// <value>The container runtime ID.</value>
        public Guid ContainerRuntimeId
        {
            get { return this.containerRuntimeId; }
        }

        /// <summary>
        /// Determines whether the guid belongs to the container
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <returns></returns>
        internal bool IsContainer(Guid guid)
        {
            // Static object.Equals boxes both Guids and compares by value.
            return Equals(this.containerRuntimeId, guid);
        }
    }

    /// <summary>
    /// Event Args for when a property value of a <see cref="RuntimeObject"/> changes
    /// </summary>
    public class RuntimeObjectPropertyChangeEventArgs : RuntimeObjectEventArgs
    {
        /// <summary>
        /// Constructor for RuntimeObjectPropertyChangeEventArgs
        /// </summary>
        /// <param name="runtimeId">The runtime id.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newValue">The new value.</param>
        public RuntimeObjectPropertyChangeEventArgs(Guid runtimeId, string propertyName, object newValue)
        {
            // Properties have private setters, so the event args cannot be changed by handlers
            // after they are raised.
            this.RuntimeId = runtimeId;
            this.PropertyName = propertyName;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Gets the runtime id.
        /// </summary>
        /// <value>The runtime id.</value>
        public Guid RuntimeId { get; private set; }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public object NewValue { get; private set; }

        /// <summary>
        /// Determines whether [the specified runtime obj] applies to this object
        /// </summary>
        /// <param name="runtimeObj">The runtime obj.</param>
        /// <returns></returns>
        public bool AppliesTo(RuntimeObject runtimeObj)
        {
            // Throws NullReferenceException when runtimeObj is null, because the argument is
            // dereferenced with no check.
            return Equals(this.RuntimeId, runtimeObj.RuntimeId);
        }
    }

    /// <summary>
    /// Event args which notify that a container state recalculation needs to be performed
    /// </summary>
    public class ContainerStateRecalculationEventArgs : ContainerEventArgs
    {
        /// <summary>
        /// Creates a new <see cref="ContainerStateRecalculationEventArgs"/> for the specified container
        /// </summary>
        public ContainerStateRecalculationEventArgs(Guid containerRuntimeId) : base(containerRuntimeId) { }
    }

    /// <summary>
    /// Event args which notify a reset to the current metadata values
    /// </summary>
    public class CurrentMetadataResetEventArgs : ContainerEventArgs
    {
        /// <summary>
        /// Constructor for creating <see cref="CurrentMetadataResetEventArgs"/> for a given container
        /// </summary>
        public CurrentMetadataResetEventArgs(Guid containerRuntimeId) : base(containerRuntimeId) { }
    }

    /// <summary>
    /// Event args which notify that the known obligations for the container have changed
    /// </summary>
    public class ObligationsChangedEventArgs : ContainerEventArgs
    {
        /// <summary>
        /// Creates a new <see cref="ObligationsChangedEventArgs"/> for the specified container
        /// </summary>
        public ObligationsChangedEventArgs(Guid containerRuntimeId) : base(containerRuntimeId) { }
    }

    /// <summary>
    /// Event args which notify that the value of a property has changed
    /// </summary>
    public class MetadataPropertyEventArgs : ContainerEventArgs
    {
        /// <summary>
        /// Stored as given; IsProperty relies on it being non-null.
        /// </summary>
        private readonly Domain.Types.MetadataSystem.MetaPath propertyPath;

        /// <summary>
        /// Creates an event for metadata on a specified container
        /// </summary>
        public MetadataPropertyEventArgs(Guid containerRuntimeId, Domain.Types.MetadataSystem.MetaPath propertyPath) : base(containerRuntimeId)
        {
            this.propertyPath = propertyPath;
        }

        /// <summary>
        /// Gets the property path.
        /// </summary>
        /// <value>The property path.</value>
        public Domain.Types.MetadataSystem.MetaPath PropertyPath
        {
            get { return propertyPath; }
        }

        /// <summary>
        /// Determines whether this event is being published for the specified property path
        /// </summary>
        public bool IsProperty(Domain.Types.MetadataSystem.MetaPath propertyPath)
        {
            // Throws when the event was built with a null path, since Equals is called on the
            // stored field.
            return this.propertyPath.Equals(propertyPath);
        }
    }

    /// <summary>
    /// Event args for when metadata values have changed
    /// </summary>
    public class MetadataPropertyValuesChangedEventArgs : MetadataPropertyEventArgs
    {
        /// <summary>
        /// Constructor for MetadataValuesChangedEventArgs
        /// </summary>
        public MetadataPropertyValuesChangedEventArgs(Guid containerRuntimeId, Domain.Types.MetadataSystem.MetaPath propertyPath, object[] newValues)
            : base(containerRuntimeId, propertyPath)
        {
            // The array is kept by reference, so a caller that mutates it after raising the event
            // changes what handlers see.
            this.NewValues = newValues;
        }

        /// <summary>
        /// Gets the changed metadata values.
        /// </summary>
        /// <value>The changed metadata values.</value>
        public object[] NewValues { get; private set; }
    }

    /// <summary>
    /// Event args for when metadata values have changed
    /// </summary>
    public class MetadataPropertyValuesResetEventArgs : MetadataPropertyValuesChangedEventArgs
    {
        /// <summary>
        /// Constructor for MetadataValuesResetEventArgs
        /// </summary>
        public MetadataPropertyValuesResetEventArgs(Guid containerRuntimeId, Domain.Types.MetadataSystem.MetaPath propertyPath, object[] newValues)
            : base(containerRuntimeId, propertyPath, newValues)
        {
        }
    }
}

using Nordato.Domain.Types.MetadataSystem.Schemas;
using System;
using System.Collections.ObjectModel;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Interface to a property under evaluation in an evaluation context.
    /// </summary>
    public interface IEvalProperty
    {
        /// <summary>
        /// Gets the path to the property.
        /// </summary>
        MetaPath Path { get; }

        /// <summary>
        /// Gets/sets if this property needs to be evaluated or not
        /// </summary>
        bool NeedsUpdate { get; set; }

        /// <summary>
        /// Gets if the property has changed as a result of evaluating the current policy.
        /// </summary>
        bool HasChanged { get; }

        /// <summary>
        /// Gets or sets the enabled flag.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets if the property is visible.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the property is required.
        /// </summary>
        bool IsRequired { get; set; }

        /// <summary>
        /// Returns Tue if the property should be read only.
        /// </summary>
        bool IsReadOnly { get; set; }

        /// <summary>
        /// Returns True if the property should can forcefully select
        /// </summary>
        bool IsForceSelect { get; set; }

        /// <summary>
        /// Gets the list of default values.
        /// </summary>
        ReadOnlyCollection<Guid> DefaultValueIds { get; }

        /// <summary>
        /// Gets the list of known values.
        /// </summary>
        ReadOnlyCollection<IKnownValue> KnownValues { get; }

        /// <summary>
        /// Gets or sets whether unknown values are allowed.
        /// </summary>
        bool AllowUnknownValues { get; set; }

        /// <summary>
        /// Gets the minimum selections for this property
        /// </summary>
        int MinimumSelections { get; }
        
        /// <summary>
        /// Gets the maximum selections for this property
        /// </summary>
        int MaximumSelections { get; }

        /// <summary>
        /// Gets the original value.
        /// </summary>
        ReadOnlyCollection<object> OriginalValues { get; }

        /// <summary>
        /// Gets the last enabled values.
        /// </summary>
        ReadOnlyCollection<object> LastEnabledValues  { get; }

        /// <summary>
        /// Gets the previous values.
        /// </summary>
        ReadOnlyCollection<object> PreviousValues { get; }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        ReadOnlyCollection<object> CurrentValues { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the current values were set by the user.
        /// </summary>
        bool ValuesAreFromUser { get; set; }

        /// <summary>
        /// Gets a flag indicating if the property is in a conflict state.
        /// </summary>
        bool IsConflicted { get; }

        /// <summary>
        /// If the value is conflicted, you must call this method with a true state to clear the condition and allow the property to be edited, otherwise
        /// the values will remain forcibly set to the conflict resolved values.
        /// </summary>
        bool IsConflictResolved { get; set; }

        /// <summary>
        /// Gets the flag indicating if the property's metadata conflict has not been resolved by the user
        /// </summary>
        bool IsConflictUnresolved { get; }
        
        /// <summary>
        /// Tests if a value is enabled.
        /// </summary>
        /// <param name="value">Value to test.</param>
        bool IsValueEnabled(IKnownValue value);

        /// <summary>
        /// Enables the specified value.
        /// </summary>
        /// <param name="value">Value to enable.</param>
        /// <remarks>
        /// If the value was not already in the list of values for the current value set on the property, it is added at the end.&lt;/br&gt;
        /// If the value was originally disabled by the property evaluation engine, it can't be reenabled.
        /// </remarks>
        void EnableValue(IKnownValue value);

        /// <summary>
        /// Disables the specified value.
        /// </summary>
        /// <remarks>
        /// If the value is listed in the current value set for the property, it is removed. Otherwise, it is just disabled so it can't be added.
        /// </remarks>
        /// <param name="value">Value to disable.</param>
        void DisableValue(IKnownValue value);

        /// <summary>
        /// Determines if the two values match
        /// </summary>
        /// <param name="value1">First value to compare</param>
        /// <param name="value2">Second value to compare</param>
        /// <returns>True if the values match</returns>
        bool ValuesMatch(object value1, object value2);

        /// <summary>
        /// Determines if the value matches the known value
        /// </summary>
        /// <param name="knownValue">The known value</param>
        /// <param name="valueToCheck">The value to check to see</param>
        /// <returns>True if the values match</returns>
        bool ValuesMatch(IKnownValue knownValue, object valueToCheck);

        /// <summary>
        /// Returns a known value for the current value
        /// </summary>
        /// <param name="currentVal">the current value we're looking for a known value of</param>
        /// <returns>the known value matching the current value, or null if not found</returns>
        IKnownValue GetKnownValue(object currentVal);

        /// <summary>
        /// Sets the runtime data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SetRuntimeData(string key, object value);

        /// <summary>
        /// Gets the runtime data.
        /// </summary>
        /// <param name="key">The key.</param>
        object GetRuntimeData(string key);

        /// <summary>
        /// Checks if the value is contained within the allowed values for the property.
        /// </summary>
        /// <param name="value">the value to check.</param>
        /// <returns>true if the value is contained within the allowed value collection, otherwise false.</returns>
        bool AllowsValue(object value);

        /// <summary>
        /// Returns true if the value and orignalValue should be checked to see if the user changed the value
        /// </summary>
        /// <param name="currentValue">The current property value</param>
        /// <param name="originalValue">The original property value</param>
        /// <returns>True if we should mark the property as changed</returns>
        bool ShouldCheckForDifferences(object currentValue, object originalValue);
    }
}

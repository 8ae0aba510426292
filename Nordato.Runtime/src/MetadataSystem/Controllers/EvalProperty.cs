using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Runtime.MetadataSystem.Data.Nodes;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	class EvalProperty : IEvalProperty
	{
		private readonly EvalContext parentContext;
		private readonly MetaPath path;
		private readonly Field field;

		#region Instance Variables

		private Boolean? needsUpdate;
		private Boolean? isEnabled;
		private Boolean? isVisible;
		private Boolean? isRequired;
		private Boolean? isReadOnly;
		private Boolean? isForceSelect;
		private ReadOnlyCollection<Guid> defaultValueIds;
		private ReadOnlyCollection<IKnownValue> knownValues;
		private Boolean? allowUnknownValues;
		private ReadOnlyCollection<Object> originalValues;
		private ReadOnlyCollection<Object> previousValues;
		private ReadOnlyCollection<Object> currentValues;
		private Boolean? valuesAreFromUser;
		private Boolean hasChanged;
		private readonly List<Guid> disabledValues = new List<Guid>();
		private Boolean? conflictResolved;
		private Boolean enabledValuesChanged;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="path">The path to the field object.</param>
		/// <param name="field">The DOM field object.</param>
		public EvalProperty(MetaPath path, Field field)
		{
			this.path = path;
			this.field = field;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentContext">The context.</param>
		/// <param name="path">The path to the field object.</param>
		/// <param name="field">The DOM field object.</param>
		public EvalProperty(EvalContext parentContext, MetaPath path, Field field)
		{
			this.parentContext = parentContext;
			this.path = path;
			this.field = field;
		}

		#region Methods

		/// <summary>
		/// Returns the string representation of the object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Path.FullPath + "Enabled:" + this.IsEnabled;
		}

		/// <summary>
		/// Gets whether a given value will be allowed for the instance field.
		/// </summary>
		public Boolean AllowsValue(Object value)
		{
			// For a date field a DateTime is always accepted; a comma-separated string is accepted
			// only when the part before the first comma matches an enabled known value.
			if (this.field is DateField)
			{
				if (value is DateTime)
				{
					return true;
				}

				var text = value as String;
				if (text != null && text.Contains(','))
				{
					var parts = text.Split(',');
					return this.KnownValues.Any(n => this.IsValueEnabled(n) && String.Equals((String)n.Value, parts[0]));
				}
			}

			// Anything else depends only on whether unknown values are allowed.
			return this.AllowUnknownValues;
		}

		/// <summary>
		/// Determines whether the values are different.
		/// </summary>
		/// <param name="currentValue">The current value.</param>
		/// <param name="originalValue">The original value.</param>
		/// <returns>true if values are different for comparison; otherwise, false.</returns>
		public Boolean ShouldCheckForDifferences(Object currentValue, Object originalValue)
		{
			if (this.field.HasAvailableValues)
			{
				// Date values are compared only on the part before the first comma; a null original
				// value counts as a difference.
				if (this.field is DateField && currentValue != null && originalValue != null)
				{
					String[] origParts = ((String)originalValue).Split(',');
					String[] currentParts = ((String)currentValue).Split(',');
					return !origParts[0].Equals(currentParts[0]);
				}

				if (this.field is TextField && this.IsRequired)
				{
					// For a required text field, a change to null from a non-null value is not
					// treated as a difference.
					return currentValue != null || originalValue == null;
				}
			}

			return true;
		}

		/// <summary>
		/// Sets the original values.
		/// </summary>
		/// <param name="values">The original values.</param>
		internal void SetOriginalValues(ReadOnlyCollection<Object> values)
		{
			this.originalValues = values;
		}

		/// <summary>
		/// Returns whether or not the property has actually changed since it was last created.
		/// </summary>
		/// <returns>True if it has changed, otherwise false.</returns>
		private Boolean CheckIfReallyChanged()
		{
			// Without a context every flagged change counts as real.
			if (parentContext == null)
			{
				return true;
			}

			IEnumerable<Nordato.Domain.Types.MetadataSystem.Policy.PolicyObligation> currentAlerts =
				parentContext.CollectedObligations.Where(
					po =>
						po is Nordato.Domain.Types.MetadataSystem.Policy.FieldAlertObligation &&
						field.Path.EqualsString(
							((Nordato.Domain.Types.MetadataSystem.Policy.FieldAlertObligation)po).TargetField));

			IEnumerable<Nordato.Domain.Types.MetadataSystem.Policy.PolicyObligation> newAlerts = field.Container.AllObligations.Where(
				po =>
					po is Nordato.Domain.Types.MetadataSystem.Policy.FieldAlertObligation &&
					field.Path.EqualsString(
						((Nordato.Domain.Types.MetadataSystem.Policy.FieldAlertObligation)po).TargetField));

			// Any overridden state that differs from the field, a change of enabled values, a
			// change of values or a different number of alert obligations for this field counts as
			// a real change.
			return this.AllowUnknownValues != this.field.AllowUnknownValues || 
				this.IsEnabled != this.field.IsEnabled || 
				this.IsForceSelect != this.field.IsForceSelect ||
				this.IsReadOnly != this.field.IsReadOnly || 
				this.IsRequired != this.field.IsRequired || 
				this.IsVisible != this.field.IsVisible ||
				this.ValuesAreFromUser != this.field.ValuesAreFromUser || 
				this.enabledValuesChanged || 
				!FieldController.AreSame(this.field.Definition.ItemType, this.PreviousValues, this.CurrentValues) ||
				currentAlerts.Count() != newAlerts.Count();
		}

		/// <summary>
		/// Updates a given object with a given new value and determines if the value has changed.
		/// </summary>
		/// <typeparam name="T">The type of value being updated.</typeparam>
		/// <param name="stored">The place the value is stored.</param>
		/// <param name="current">The current value.</param>
		/// <param name="newValue">The new value.</param>
		private void Update<T>(ref Nullable<T> stored, T current, T newValue)
			where T: struct
		{
			// The override is stored even when it equals the current value; only a real difference
			// raises hasChanged.
			stored = newValue;
			this.hasChanged |= !current.Equals(newValue);
		}

		#endregion

		#region IEvalProperty Members

		/// <summary>
		/// Gets the property's unique path.
		/// </summary>
		public MetaPath Path
		{
			get { return this.path; }
		}

		/// <summary>
		/// Gets/sets whether or not the value should be treated as having changed.
		/// </summary>
		public Boolean NeedsUpdate
		{
			// Unset overrides fall back to the field, and the same pattern applies to the other
			// nullable states below.
			get { return this.needsUpdate ?? this.field.NeedsUpdate; }
			set { this.needsUpdate = value; }
		}

		/// <summary>
		/// Return whether this property has changed.
		/// We do an actual check to determine if the property really changed.
		/// </summary>
		public Boolean HasChanged
		{
			// The cheap flag is checked first so the obligation comparison only runs after
			// something was set.
			get { return this.hasChanged && this.CheckIfReallyChanged(); }
		}

		/// <summary>
		/// Gets/sets whether this object is enabled.
		/// </summary>
		public virtual Boolean IsEnabled
		{
			get { return this.isEnabled ?? this.field.IsEnabled; }
			set { this.Update<Boolean>(ref this.isEnabled, this.IsEnabled, value); }
		}

		/// <summary>
		/// Gets/sets whether this object is visible.
		/// </summary>
		public virtual Boolean IsVisible
		{
			get { return this.isVisible ?? this.field.IsVisible; }
			set { this.Update<Boolean>(ref this.isVisible, this.IsVisible, value); }
		}

		/// <summary>
		/// Gets/sets whether this object is required.
		/// </summary>
		public virtual Boolean IsRequired
		{
			get { return this.isRequired ?? this.field.IsRequired; }
			set { this.Update<Boolean>(ref this.isRequired, this.IsRequired, value); }
		}

		/// <summary>
		/// Gets/sets whether this object is read-only.
		/// </summary>
		public virtual Boolean IsReadOnly
		{
			get { return this.isReadOnly ?? this.field.IsReadOnly; }
			set { this.Update<Boolean>(ref this.isReadOnly, this.IsReadOnly, value); }
		}

		/// <summary>
		/// Gets/sets whether or not this field should force a user to select a value.
		/// </summary>
		public virtual Boolean IsForceSelect
		{
			get { return this.isForceSelect ?? this.field.IsForceSelect; }
			set { this.Update<Boolean>(ref this.isForceSelect, this.IsForceSelect, value); }
		}

		/// <summary>
		/// Gets the property's default value ids.
		/// </summary>
		public virtual ReadOnlyCollection<Guid> DefaultValueIds
		{
			get
			{
				if (this.defaultValueIds == null)
				{
					if (this.field.Definition.SchemaValueSet != null)
					{
						// Defaults are the selected values that are not alternates, computed once
						// and cached.
						this.defaultValueIds =
							new ReadOnlyCollection<Guid>(
								this.field.Definition.SchemaValueSet.SchemaValues.Where(n => n.IsSelected && n.AlternateOf == null)
									.Select(n => n.SchemaValueId)
									.ToList());
					}
					else
					{
						this.defaultValueIds = new ReadOnlyCollection<Guid>(new List<Guid>());
					}
				}
				return this.defaultValueIds;
			}
		}

		/// <summary>
		/// Gets the property's value type set, if any.
		/// </summary>
		public virtual ReadOnlyCollection<IKnownValue> KnownValues
		{
			get
			{
				if (this.knownValues == null)
				{
					if (this.field.Definition.SchemaValueSet != null)
					{
						// Known values are the enabled non-alternate schema values, computed once
						// and cached.
						this.knownValues =
							new ReadOnlyCollection<IKnownValue>(
								this.field.Definition.SchemaValueSet.SchemaValues.Where(n => n.IsEnabled && n.AlternateOf == null)
									.Cast<IKnownValue>()
									.ToList());
					}
					else
					{
						this.knownValues = new ReadOnlyCollection<IKnownValue>(new List<IKnownValue>());
					}
				}
				return this.knownValues;
			}
		}

		/// <summary>
		/// Gets/sets whether this object allows values that are not explicitely defined.
		/// </summary>
		public virtual Boolean AllowUnknownValues
		{
            get { return this.allowUnknownValues ?? this.field.AllowUnknownValues; }
            set { this.Update<Boolean>(ref this.allowUnknownValues, this.AllowUnknownValues, value); }
		}

		/// <summary>
		/// Gets the minimum number of values that can be selected.
		/// </summary>
		public virtual Int32 MinimumSelections
		{
			get { return this.field.MinSelections; }
		}

		/// <summary>
		/// Gets the maximum number of values that can be selected.
		/// </summary>
		public virtual Int32 MaximumSelections
		{
			get { return this.field.MaxSelections; }
		}

		/// <summary>
		/// Gets the value set to use for comparison on whether the value will change or not.
		/// </summary>
		public virtual ReadOnlyCollection<Object> OriginalValues
		{
			get { return this.originalValues; }
		}

		/// <summary>
		/// Gets the last known values before this one.
		/// </summary>
		public virtual ReadOnlyCollection<Object> LastEnabledValues
		{
			get { return this.field.LastEnabledValues; }
		}

		/// <summary>
		/// Gets the previous value set.
		/// </summary>
		public virtual ReadOnlyCollection<Object> PreviousValues
		{
			// Until values are set, the previous values equal the current ones, so no value change
			// is detected.
			get { return this.previousValues ?? this.CurrentValues; }
		}

		/// <summary>
		/// Gets the current value.
		/// </summary>
		public virtual ReadOnlyCollection<Object> CurrentValues
		{
			get
			{
				if (this.currentValues == null)
				{
					// An unresolved conflict presents as no values instead of the field's values;
					// the result is cached at first read.
					ReadOnlyCollection<Object> values = this.IsConflicted && !this.IsConflictResolved
						? new ReadOnlyCollection<Object>(new Object[] {})
						: new ReadOnlyCollection<Object>(this.field.Values);

					this.currentValues = values;
				}
				return this.currentValues;
			}
			set
			{
                // Reading CurrentValues here may first load the field's values so that they become
                // the previous set.
                this.previousValues = this.CurrentValues;
				this.currentValues = value;
				this.hasChanged = true;
			}
		}

		/// <summary>
		/// Gets/sets the state of what herald determines the values are from - a user or a recommended (system) value.
		/// </summary>
		public virtual Boolean ValuesAreFromUser
		{
			get { return this.valuesAreFromUser ?? this.field.ValuesAreFromUser; }
			set { this.Update<Boolean>(ref this.valuesAreFromUser, this.ValuesAreFromUser, value); }
		}

		/// <summary>
		/// Gets whether or not this field is flagged as conflicted.
		/// </summary>
		public virtual Boolean IsConflicted
		{
			get
			{
				return this.parentContext != null && this.parentContext.IsConflicted(this.field.DefinitionId);
			}
		}

		/// <summary>
		/// Gets/sets whether a conflict has been resolved.
		/// </summary>
		public virtual Boolean IsConflictResolved
		{
			get
			{
				// The field's resolved state is read once; later changes to the field are not seen
				// unless set here.
				if (!this.conflictResolved.HasValue)
				{
					this.conflictResolved = this.field.IsConflictResolved;
				}
				return this.conflictResolved.Value;
			}
			set { this.conflictResolved = value; }
		}

		/// <summary>
		/// Gets whether the field is conflicted but the issue has not been resolved.
		/// </summary>
		public virtual Boolean IsConflictUnresolved
		{
			get
			{
				return this.IsConflicted && !this.IsConflictResolved;
			}
		}

		/// <summary>
		/// Indicates if the provided value is enabled.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>True if it is enabled, otherwise false.</returns>
		public virtual Boolean IsValueEnabled(IKnownValue value)
		{
			return !this.disabledValues.Contains(value.Id);
		}

		/// <summary>
		/// Enables a given KnownValue that had been disabled for a box/checklist.
		/// </summary>
		/// <param name="value">The value to enable.</param>
		public virtual void EnableValue(IKnownValue value)
		{
			// enabledValuesChanged is only raised when the enabled set actually changes, here and
			// in DisableValue.
			if (this.disabledValues.Remove(value.Id))
			{
				this.enabledValuesChanged = true;
			}
		}

		/// <summary>
		/// Disables a given KnownValue for a box/checklist.
		/// </summary>
		/// <param name="value">The value to disable.</param>
		public virtual void DisableValue(IKnownValue value)
		{
			if (!this.disabledValues.Contains(value.Id))
			{
				this.disabledValues.Add(value.Id);
				this.enabledValuesChanged = true;
			}
		}

		/// <summary>
		/// Determines if a and b are the same.
		/// </summary>
		/// <param name="value1">The current value.</param>
		/// <param name="value2">The current runtime value.</param>
		/// <returns>True if values are equal, false otherwise.</returns>
		public virtual Boolean ValuesMatch(Object value1, Object value2)
		{
			return this.field.Definition.ItemType.AreValuesEqual(value1, value2);
		}

		/// <summary>
		/// Determines if the known value is equal to the given value.
		/// </summary>
		/// <param name="knownValue">The explicitly defined known value.</param>
		/// <param name="valueToCheck">The value that could be equal to the known value.</param>
		/// <returns>True if the two values are equal, false otherwise.</returns>
		public virtual Boolean ValuesMatch(IKnownValue knownValue, Object valueToCheck)
		{
			return this.field.ValuesMatch(knownValue.Value, valueToCheck);
		}

		/// <summary>
		/// Returns a known value for another value
		/// </summary>
		/// <param name="valueToMatch">The 'other' value to get the known value for.</param>
		/// <returns>The known value that represents the given value, or null if no such value was set.</returns>
		public virtual IKnownValue GetKnownValue(Object valueToMatch)
		{
			// With no known values null is returned without matching.
			if (this.KnownValues.Count == 0) 
			{
				return null;
			}

			return this.KnownValues.FirstOrDefault(val => this.ValuesMatch(val, valueToMatch));
		}

		/// <summary>
		/// Sets runtime data.
		/// </summary>
		/// <param name="key"><see cref="IHaveRuntimeData.RuntimeData"/></param>
		/// <param name="value"><see cref="IHaveRuntimeData.RuntimeData"/></param>
		public virtual void SetRuntimeData(String key, Object value)
		{
			((IHaveRuntimeData)this.field).RuntimeData[key] = value;
		}

		/// <summary>
		/// Return runtime data.
		/// </summary>
		/// <param name="key"><see cref="IHaveRuntimeData.RuntimeData"/></param>
		public virtual Object GetRuntimeData(String key)
		{
			// This throws when the key is absent only if the field's RuntimeData indexer throws
			// for missing keys.
			return ((IHaveRuntimeData)this.field).RuntimeData[key];
		}

		#endregion
	}
}

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;

    using Domain.Types.Extensions;
    using Domain.Types.MetadataSystem;
    using Domain.Types.MetadataSystem.Behaviors;
    using Domain.Types.MetadataSystem.Policy;
    using Domain.Types.MetadataSystem.Schemas;
    using Domain.Types.MetadataSystem.Serialization.Data;

    using log4net;

    using Nordato.Runtime.Logging;
    using Nordato.Runtime.MetadataSystem.Controllers;

    /// <summary>
    /// Represents a single metadata field in the object graph of an MetadataContainer.
    /// Fields are instantiated based on the associated <see cref="Domain.Types.MetadataSystem.Schemas.SchemaItem"/>,
    /// which is supplied by the <see cref="Definition"/> property.
    /// </summary>
    public abstract class Field : MetaNode
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Field));

        private readonly char[] splitChars = new[] { ';', ',' };

        private string originalValueAsString;

        private bool isEnabled;

        private bool isRequired;

        private bool isVisible;

        private string toolTip;

        private bool allowUnknownValues;

        private bool showTypeIn;

        private bool hasBehavior;

        private bool autocompleteEnabled;

        private int maxSelections;

        private int minSelections;

        private string description;

        private string caption;

        private ValueSet values;

        private readonly MetaNodeCollection childNodes;

        private bool hasAvailableValues;

        private bool isReadOnly;

        private readonly FieldSelectedValuesCaptionSet valueAsCaptionsAlt;

        private bool valuesAreFromUser;

        private FieldValue[] valuesBeforeUpdate;

        /// <summary>
        /// Initializes a new instance of the Field class.
        /// </summary>
        /// <param name="container">
        /// Container that this field belongs to.
        /// </param>
        /// <param name="path">
        /// Path to this field.
        /// </param>
        /// <param name="controller">
        /// Controller for this field.
        /// </param>
        protected Field(MetadataContainer container, MetaPath path, FieldController controller)
            : base(container, path)
        {
            this.Controller = controller;
            this.ValueDefinitionOverrides = new ObservableCollection<SchemaValueDefinitionOverride>();
            this.valueAsCaptionsAlt = new FieldSelectedValuesCaptionSet(this);
            this.Definition = controller.Definition;
            this.NeedsUpdate = true;
            this.childNodes = new MetaNodeCollection(this.Container, this, null);
        }

        /// <summary>
        /// Gets the original value as string.
        /// </summary>
        public string OriginalValueAsString
        {
            get
            {
                // The first read caches the text from that moment. Later value changes never
                // update it, and because a null result is not cached, the text is read again next
                // time.
                return this.originalValueAsString ?? (this.originalValueAsString = this.ValueAsText);
            }
        }

        /// <summary>
        /// Gets or sets the controller for this field.
        /// </summary>
        public FieldController Controller { get; set; }

        /// <summary>
        /// Gets or sets the definition of this field.
        /// </summary>
        public new SchemaItem Definition
        {
            get
            {
                return (SchemaItem)base.Definition;
            }

            set
            {
                this.Name = value.Name;
                base.Definition = value;
            }
        }

        /// <summary>
        /// Gets the definition ID of this field.
        /// </summary>
        public Guid DefinitionId
        {
            get
            {
                return this.Definition.SchemaItemId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is visible.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is required.
        /// </summary>
        public virtual bool IsRequired
        {
            get
            {
                return this.isRequired;
            }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return this.caption;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field allows the entering of values manually.
        /// </summary>
        public virtual bool AllowTypeIn
        {
            get
            {
                return this.AllowUnknownValues;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field allows unknown values.
        /// </summary>
        public virtual bool AllowUnknownValues
        {
            get
            {
                return this.allowUnknownValues;
            }

            internal set
            {
                this.allowUnknownValues = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field shows a type-in box for manual values.
        /// </summary>
        public virtual bool ShowTypeIn
        {
            get
            {
                return this.showTypeIn;
            }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        public virtual string ToolTip
        {
            get
            {
                return this.toolTip;
            }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        public virtual string Tooltip
        {
            get
            {
                return this.ToolTip;
            }
        }

        /// <summary>
        /// Gets a value indicating whether autocompletion is enabled.
        /// </summary>
        public bool AutocompleteEnabled
        {
            get
            {
                return this.autocompleteEnabled;
            }
        }

        /// <summary>
        /// Gets the child nodes of this field.
        /// </summary>
        public MetaNodeCollection Nodes
        {
            get
            {
                return this.childNodes;
            }
        }

        /// <summary>
        /// Gets all the child fields of this field.
        /// </summary>
        public IEnumerable<Field> Fields
        {
            get
            {
                return this.childNodes.OfType<Field>();
            }
        }

        /// <summary>
        /// Gets the first child field with the supplied name.
        /// </summary>
        /// <param name="name">
        /// Name of the requested child field.
        /// </param>
        /// <returns>
        /// First child field matching <paramref name="name"/>.
        /// </returns>
        public Field Child(string name)
        {
            return this.Fields.FirstOrDefault(n => n.NameMatches(name));
        }

        /// <summary>
        /// Gets the value definition overrides.
        /// </summary>
        public ObservableCollection<SchemaValueDefinitionOverride> ValueDefinitionOverrides { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this field has behavior.
        /// </summary>
        public bool HasBehavior
        {
            get
            {
                return this.hasBehavior;
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the minimum selections.
        /// </summary>
        public int MinSelections
        {
            get
            {
                return this.minSelections;
            }
        }

        /// <summary>
        /// Gets the maximum selections.
        /// </summary>
        public int MaxSelections
        {
            get
            {
                return this.maxSelections;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field has available values.
        /// </summary>
        public bool HasAvailableValues
        {
            get
            {
                return this.hasAvailableValues;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field has errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return this.UserVisibleObligations.Any(
                    obligation => obligation.Severity == ObligationSeverity.Prevent);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field has allowed changes.
        /// </summary>
        public bool HasAllowedChanges
        {
            get
            {
                return this.UserVisibleObligations.Any(obligation => obligation.Severity == ObligationSeverity.Allow);
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return this.Controller.GetSelectedFieldValues(this).Select(n => n.Value).FirstOrDefault();
            }

            set
            {
                this.Controller.SetValuesAndProcessState(this, new[] { value });
            }
        }

        /// <summary>
        /// Gets or sets the value as text.
        /// </summary>
        public virtual string ValueAsText
        {
            get
            {
                IEnumerable<FieldValue> items = this.Controller.GetSelectedFieldValues(this);

                return this.GetValuesAsParseableString(items);
            }

            set
            {
                // Null clears the selection, while an empty string is parsed and passes an empty
                // array to the controller.
                if (value != null)
                {
                    object[] values = this.ParseInput(value).ToArray();
                    this.Controller.SetValuesAndProcessState(this, values);
                }
                else
                {
                    this.ClearSelections();
                }
            }
        }

        /// <summary>
        /// Gets the value descriptions.
        /// </summary>
        public virtual string ValuesDescriptions
        {
            get
            {
                IEnumerable<FieldValue> items = this.Controller.GetSelectedFieldValues(this);
                return string.Join("\r\n", items.Where(x => x.HasDescription).Select(x => x.Description));
            }
        }

        /// <summary>
        /// Gets a value indicating whether values have descriptions.
        /// </summary>
        public virtual bool ValuesHaveDescription
        {
            get
            {
                return this.Controller.GetSelectedFieldValues(this).Any(x => x.HasDescription);
            }
        }

        /// <summary>
        /// Gets or sets the value as the caption.
        /// </summary>
        public virtual string ValueAsCaptions
        {
            get
            {
                StringBuilder result = new StringBuilder();
                bool first = true;

                foreach (FieldValue val in this.Controller.GetSelectedFieldValues(this))
                {
                    if (!first)
                    {
                        result.Append(";");
                    }

                    result.Append(val.Caption);
                    first = false;
                }

                return result.ToString();
            }

            set
            {
                if (value != null)
                {
                    // Caption text is parsed with caption matching on and sent to the controller
                    // with its third argument set to true, as the Values setter does.
                    object[] values = this.ParseInput(value, true).ToArray();
                    this.Controller.SetValuesAndProcessState(this, values, true);
                }
                else
                {
                    this.ClearSelections();
                }
            }
        }

        /// <summary>
        /// Gets the value as caption alternate.
        /// </summary>
        public FieldSelectedValuesCaptionSet ValueAsCaptionsAlt
        {
            get
            {
                return this.valueAsCaptionsAlt;
            }
        }

        /// <summary>
        /// Gets or sets the values of selected fields.
        /// </summary>
        public virtual object[] Values
        {
            get
            {
                // Entries with a null value are left out, so this array can be shorter than
                // SelectedFieldValues.
                return this.Controller.GetSelectedFieldValues(this)
                    .Where(n => n.Value != null)
                    .Select(n => n.Value)
                    .ToArray();
            }

            set
            {
                if (value != null)
                {
                    this.Controller.SetValuesAndProcessState(this, value, true);
                }
                else
                {
                    this.ClearSelections();
                }
            }
        }

        /// <summary>
        /// Gets the first field value of the selected fields.
        /// </summary>
        public virtual FieldValue FieldValue
        {
            get
            {
                return this.Controller.GetSelectedFieldValues(this).Select(n => n).FirstOrDefault();
            }

            set
            {
                // A null FieldValue is ignored and leaves the selection as it is, unlike Values or
                // ValueAsText, where null clears.
                if (value != null)
                {
                    this.Value = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets the selected field values.
        /// </summary>
        public IEnumerable<FieldValue> SelectedFieldValues
        {
            get
            {
                return this.Controller.GetSelectedFieldValues(this);
            }
        }

        /// <summary>
        /// Gets or sets the set of field values.
        /// </summary>
        public virtual ValueSet FieldValues
        {
            get
            {
                return this.values;
            }

            set
            {
                // Only the Value of each entry is passed on, so the value set itself is not stored
                // by this setter.
                this.Controller.SetValuesAndProcessState(this, value.Select(n => n.Value).ToArray());
            }
        }

        /// <summary>
        /// Gets the visible field values.
        /// </summary>
        public VisibleFieldValues VisibleFieldValues { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this field is a multi-select field.
        /// </summary>
        public bool IsMultiSelect
        {
            get
            {
                // MaxSelections is never below 1, so a single-select field is exactly
                // MaxSelections == 1.
                return this.MaxSelections > 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is a forced selection field.
        /// </summary>
        public bool IsForceSelect
        {
            get
            {
                return !this.IsMultiSelect && this.IsRequired;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is in edit mode.
        /// </summary>
        public override bool IsEditing
        {
            get
            {
                return this.Container.IsEditing && !this.isReadOnly;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this field is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return this.isReadOnly || this.Container.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets the control style.
        /// </summary>
        public ControlStyle ControlStyle
        {
            get
            {
                if (!Runtime.MetadataSystem.MetadataSystemConfiguration.AllowControlStyles)
                {
                    return ControlStyle.Default;
                }

                ControlStyle result = this.Definition.IfNotNull(n => n.VisualSettings).IfNotNull(n => n.ControlStyle, () => ControlStyle.Default);

                if (result == ControlStyle.OneClick)
                {
                    // Toggle buttons need a fixed list. With no listed values, or when free values
                    // can be typed, the field falls back to the normal style.
                    if (!this.HasAvailableValues || this.AllowUnknownValues)
                    {
                        result = ControlStyle.Default;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the values on this field needs updating.
        /// </summary>
        public bool NeedsUpdate { get; private set; }

        /// <summary>
        /// Gets a value indicating whether values are from a user.
        /// </summary>
        public bool ValuesAreFromUser
        {
            get
            {
                return this.valuesAreFromUser;
            }

            internal set
            {
                this.valuesAreFromUser = value;
            }
        }

        /// <summary>
        /// Gets or sets the last enabled values.
        /// </summary>
        internal ReadOnlyCollection<object> LastEnabledValues { get; set; }

        /// <summary>
        /// Gets a value indicating whether this field is conflicted.
        /// </summary>
        public bool IsConflicted { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the conflict is resolved.
        /// </summary>
        public bool IsConflictResolved { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this conflict is unresolved.
        /// </summary>
        public bool IsConflictUnresolved
        {
            get
            {
                return this.IsConflicted && !this.IsConflictResolved;
            }
        }

        /// <summary>
        /// Sets the value of this field.
        /// </summary>
        /// <param name="valueToSet">
        /// Value to set.
        /// </param>
        public void SetValue(object valueToSet)
        {
            string stringValue = valueToSet as string;

            // String input goes through parsing, so "a;b" selects two values. Other objects are
            // set as one value without conversion.
            if (stringValue != null)
            {
                this.ValueAsText = stringValue;
            }
            else
            {
                this.Value = valueToSet;
            }
        }

        /// <summary>
        /// Gets the values as a parseable string.
        /// </summary>
        /// <param name="values">
        /// Values to convert to a string.
        /// </param>
        /// <returns>
        /// Values as a parseable string.
        /// </returns>
        public virtual string GetValuesAsParseableString(IEnumerable<FieldValue> values)
        {
            StringBuilder items = new StringBuilder();
            bool first = true;

            foreach (FieldValue val in values)
            {
                if (!first)
                {
                    items.Append(";");
                }

                items.Append(val.Value);
                first = false;
            }

            return items.ToString();
        }

        /// <summary>
        /// Gets a value as a parseable string.
        /// </summary>
        /// <param name="val">
        /// Value to convert to a parseable string.
        /// </param>
        /// <returns>
        /// Value as a parseable string.
        /// </returns>
        public virtual string GetValueAsParseableString(FieldValue val)
        {
            // Concatenating with an empty string turns a null value into "" rather than throwing.
            return string.Empty + val.Value;
        }

        /// <summary>
        /// Tries to cast the provided value against this field type.
        /// </summary>
        /// <param name="suppliedValue">
        /// The supplied value.
        /// </param>
        /// <param name="allowCaptionMatching">
        /// Whether the caption matching should be enabled.
        /// </param>
        /// <param name="convertedValue">
        /// The converted value.
        /// </param>
        /// <returns>
        /// True or false, indicating if the supplied value can be cast against this field type or not.
        /// </returns>
        public virtual bool TryConvertValue(object suppliedValue, bool allowCaptionMatching, out object convertedValue)
        {
            convertedValue = suppliedValue;
            return true;
        }

        /// <summary>
        /// Gets the policy property value.
        /// </summary>
        /// <returns>
        /// The policy property value.
        /// </returns>
        public virtual string GetPolicyPropertyValue()
        {
            return this.ValueAsText;
        }

        /// <summary>
        /// Checks if the field is equal to another field.
        /// </summary>
        /// <param name="other">
        /// The other field.
        /// </param>
        /// <returns>
        /// True or false, indicating whether the field equals the other field (they share a path).
        /// </returns>
        public override bool Equals(object other)
        {
            Field otherField = other as Field;

            // Equality uses only the path, so two field instances at the same path are equal even
            // when their types differ.
            return otherField != null && otherField.Path.Equals(this.Path);
        }

        /// <summary>
        /// Gets the hash code of the field.
        /// </summary>
        /// <returns>
        /// Hash code of the field.
        /// </returns>
        public override int GetHashCode()
        {
            int hash = 11;
            // The hash also mixes in the type name. Equal fields of different types can therefore
            // hash differently.
            hash = (this.GetType().Name ?? string.Empty).GetHashCode() + 17 * hash;
            hash = this.Path.FullPath.GetHashCode() + 17 * hash;
            return hash;
        }

        /// <summary>
        /// Checks whether the supplied value is accepted as unknown.
        /// </summary>
        /// <param name="val">
        /// The supplied value.
        /// </param>
        /// <returns>
        /// True or false, indicating whether the supplied value is accepted as unknown.
        /// </returns>
        public virtual bool AcceptsUnknownValue(object val)
        {
            return this.AllowUnknownValues;
        }

        /// <summary>
        /// Checks if the supplied values match.
        /// </summary>
        /// <param name="val1">
        /// The first value.
        /// </param>
        /// <param name="val2">
        /// The second value.
        /// </param>
        /// <returns>
        /// True or false, indicating whether the two values match.
        /// </returns>
        public virtual bool ValuesMatch(object val1, object val2)
        {
            return this.Definition.ItemType.AreValuesEqual(val1, val2);
        }

        /// <summary>
        /// Converts the object to a human readable string.
        /// </summary>
        /// <returns>
        /// Human readable string, representing the object.
        /// </returns>
        public override string ToString()
        {
            return this.Path.ToString();
        }

        /// <summary>
        /// Resolves the conflict of this field.
        /// </summary>
        public void ResolveConflict()
        {
            this.IsConflictResolved = true;
            // A null value list together with the last flag asks the controller to re-process
            // state without changing the values, so the new conflict flag gets validated.
            this.Controller.SetValuesAndProcessState(this, null, false, true);
        }

        /// <summary>
        /// Unresolved the conflict of this field.
        /// </summary>
        public void UnresolveConflict()
        {
            this.IsConflictResolved = false;
            this.Controller.SetValuesAndProcessState(this, null, false, true);
        }

        /// <summary>
        /// Validate the field in the supplied context.
        /// </summary>
        /// <param name="ctx">
        /// The evaluation context.
        /// </param>
        /// <param name="path">
        /// Path to validate.
        /// </param>
        protected internal virtual void Validate(IEvalContext ctx, MetaPath path)
        {
            IEvalProperty prop = ctx.GetProperty(path, false);

            // Old required, too-many and conflict objections for this field are removed first.
            // Otherwise a fixed problem would keep its objection, and a re-check would add the
            // same one twice.
            ctx.RemoveObligations(
                po =>
                po is FieldValueIsRequiredObjection
                && this.Path.EqualsString(((FieldValueIsRequiredObjection)po).TargetField));

            ctx.RemoveObligations(
                po =>
                po is FieldValuesCountOverMaxObjection
                && this.Path.EqualsString(((FieldValuesCountOverMaxObjection)po).TargetField));

            ctx.RemoveObligations(
                po =>
                po is FieldConflictedObjection
                && this.Path.EqualsString(((FieldConflictedObjection)po).TargetField));

            // A disabled or hidden field gets none of these objections, even when it is required
            // or over its limit.
            if (prop.IsEnabled && prop.IsVisible)
            {
                ReadOnlyCollection<object> currentValues = prop.CurrentValues;

                if (prop.IsRequired)
                {
                    // Values are joined with nothing in between. A list of only empty or
                    // whitespace strings therefore counts as having no value.
                    bool noValues = string.IsNullOrWhiteSpace(string.Join(string.Empty, currentValues));
                    bool hasAvailableValues = prop.KnownValues.Any();

                    // No value, and some values are available
                    if (currentValues.Count == 0 || ((noValues && !hasAvailableValues) || (noValues && hasAvailableValues && !prop.KnownValues.Select(k => k.Value).Intersect(currentValues).Any())))
                    {
                        ctx.AddObligation(new FieldValueIsRequiredObjection { TargetField = prop.Path.FullPath });
                    }
                }

                // The count includes blank entries, so empty strings still count toward the
                // maximum.
                if (currentValues.Count > prop.MaximumSelections)
                {
                    ctx.AddObligation(new FieldValuesCountOverMaxObjection { TargetField = prop.Path.FullPath });
                }

                if (prop.IsConflicted && !prop.IsConflictResolved)
                {
                    var conflict = new FieldConflictedObjection() { TargetField = prop.Path.FullPath };
                    ctx.AddObligation(conflict);
                }
            }
        }

        /// <summary>
        /// Raise notifications that the internal state should be changed.
        /// </summary>
        protected internal virtual void RaiseChangeNotifications()
        {
            this.OnPropertyChanged(nameof(this.IsEnabled));
            this.OnPropertyChanged(nameof(this.IsVisible));
            this.OnPropertyChanged(nameof(this.IsRequired));
            this.OnPropertyChanged(nameof(this.IsReadOnly));
            this.OnPropertyChanged(nameof(this.AllowTypeIn));
            this.OnPropertyChanged(nameof(this.Value));
            this.OnPropertyChanged(nameof(this.Values));
            this.OnPropertyChanged(nameof(this.ValueAsText));
            this.OnPropertyChanged(nameof(this.ValueAsCaptions));
            this.OnPropertyChanged(nameof(this.FieldValues));
            this.OnPropertyChanged(nameof(this.SelectedFieldValues));
            this.OnPropertyChanged(nameof(this.FieldValue));
            this.OnPropertyChanged(nameof(this.ValuesHaveDescription));
            this.OnPropertyChanged(nameof(this.ValuesDescriptions));
            this.OnPropertyChanged(nameof(this.AllowUnknownValues));
            this.OnPropertyChanged(nameof(this.ShowTypeIn));
            this.OnPropertyChanged(nameof(this.HasUserVisibleObligations));
            this.OnPropertyChanged(nameof(this.UserVisibleObligations));
            this.OnPropertyChanged(nameof(this.HasErrors));
            this.OnPropertyChanged(nameof(this.IsConflicted));
            this.OnPropertyChanged(nameof(this.IsConflictResolved));
            this.OnPropertyChanged(nameof(this.IsConflictUnresolved));
        }

        /// <summary>
        /// Tells the field that it should start an internal update.
        /// </summary>
        protected internal virtual void StartInternalUpdate()
        {
            // Property change events are held back until EndInternalUpdate resumes them, so the
            // two calls must always come as a pair.
            this.SuspendPropertyChanges();

            // Only the values visible now are captured. VisibleFieldValues.Update later compares
            // against this snapshot, which must be taken before any value starts its own update.
            this.valuesBeforeUpdate = this.FieldValues.Where(n => n.IsVisible).ToArray();

            foreach (FieldValue value in this.FieldValues)
            {
                value.StartInternalUpdate();
            }
        }

        /// <summary>
        /// Tells the field that it should stop an internal update.
        /// This method triggers a re-evaluation of values, and raises property change notifications
        /// if the field has changed.
        /// </summary>
        protected internal virtual void EndInternalUpdate()
        {
            foreach (FieldValue value in this.FieldValues)
            {
                value.EndInternalUpdate();
            }

            this.OnEndingInternalUpdate();

            // this generates notifications if needed, so changes in the field will be made visible to outside code
            this.RaiseChangeNotifications();

            // this generates changes in the sub-fields, and must hence be done above the resume notifications occur.
            this.VisibleFieldValues.Update(this.valuesBeforeUpdate);

            // Resuming comes last, after both the notifications and the visible-value update, so
            // listeners see one consistent state.
            this.ResumePropertyChanges();
        }

        /// <summary>
        /// Fires when the field should perform an internal update.
        /// </summary>
        /// <param name="handler">
        /// Handler for calling the field.
        /// </param>
        internal void InternalUpdate(Action<IEvalProperty, IList<PolicyObligation>> handler)
        {
            EvalProperty prop = new EvalProperty(this.Path, this);
            List<PolicyObligation> obligations = new List<PolicyObligation>();
            handler(prop, obligations);

            // Nothing is suspended or re-notified unless the handler actually changed the
            // property.
            if (prop.HasChanged)
            {
                this.StartInternalUpdate();
                // A null context is passed, so Update must not depend on the evaluation context.
                this.Update(null, prop);
                this.EndInternalUpdate();
            }
        }

        /// <summary>
        /// Updates the field given the supplied evaluation context and property.
        /// </summary>
        /// <param name="evalContext">
        /// The evaluation context.
        /// </param>
        /// <param name="evalProp">
        /// The evaluation property to use.
        /// </param>
        internal void Update(IEvalContext evalContext, IEvalProperty evalProp)
        {
            this.IsConflicted = evalProp.IsConflicted;
            this.IsConflictResolved = evalProp.IsConflictResolved;

            // Conflict state is always copied from the property. Everything else is refreshed only
            // when the property has changed, needs an update, or the field is conflicted.
            if (evalProp.HasChanged || evalProp.NeedsUpdate || this.IsConflicted)
            {
                IList<PolicyObligation> obligations = this.Container.Obligations;

                this.isEnabled = evalProp.IsEnabled;
                // A disabled field is always hidden, whatever the property's visibility says.
                this.isVisible = evalProp.IsVisible && evalProp.IsEnabled;

                // When the property is disabled, the values, read-only, required and unknown-value
                // settings are all left as they were. LastEnabledValues keeps the values from the
                // last time the field was enabled.
                if (evalProp.IsEnabled)
                {
                    this.LastEnabledValues = evalProp.CurrentValues;
                    this.isReadOnly = evalProp.IsReadOnly;
                    this.isRequired = evalProp.IsRequired;
                    // The placeholder's invalid display follows whether the field is required.
                    this.values.ShowInvalidField = this.isRequired;
                    this.allowUnknownValues = evalProp.AllowUnknownValues;

                    this.valuesAreFromUser = evalProp.ValuesAreFromUser;

                    this.UpdateFieldMessages(obligations);

                    bool noValuesSelected;
                    this.UpdateValueSet(this.FieldValues, evalProp, out noValuesSelected);

                    this.UpdateStoredValues(evalProp);
                }
            }

            this.NeedsUpdate = false;
        }

        /// <summary>
        /// Updates the field messages using the supplied obligations.
        /// </summary>
        /// <param name="obligations">
        /// Obligations describing the field messages.
        /// </param>
        internal void UpdateFieldMessages(IList<PolicyObligation> obligations)
        {
            // Passing in the field's own collection must return early. Otherwise Clear below would
            // empty the source before it is read.
            if (obligations == null || obligations == this.UserVisibleObligations)
            {
                return;
            }

            // The guard tests Info level but the calls write at Debug level, so this output only
            // appears when both levels are on.
            if (Log.IsInfoEnabled && this.UserVisibleObligations.Any())
            {
                Log.DebugFormat("\tCurrent obligations for field {0} :", this.Path);

                foreach (PolicyObligation obligation in this.UserVisibleObligations)
                {
                    Log.DebugFormat("\t\t{0}", obligation);
                }
            }

            this.UserVisibleObligations.Clear();

            // Some obligations are kept out of the field's visible messages: required objections,
            // Prevent-level conflict objections, and Info ones. Only obligations whose target
            // path equals this field are kept.
            FieldObligation[] fieldObligations =
                obligations.OfType<FieldObligation>().Where(
                n => !(n is FieldValueIsRequiredObjection)
                     && (!(n is FieldConflictedObjection) || n.Severity != ObligationSeverity.Prevent)
                     && n.Severity != ObligationSeverity.Info
                     && this.Path.Equals(new MetaPath(n.TargetField))).ToArray();

            if (fieldObligations.Any())
            {
                Log.DebugFormat("\tNew obligations for field {0} :", this.Path);

                foreach (FieldObligation obligation in fieldObligations)
                {
                    Log.DebugFormat("\t\t{0}", obligation);
                    this.UserVisibleObligations.Add(obligation);
                }
            }
        }

        /// <summary>
        /// Toggles a value of the field.
        /// </summary>
        /// <param name="fieldValue">
        /// The field value to toggle.
        /// </param>
        /// <param name="isSelected">
        /// The toggle value.
        /// </param>
        internal void ToggleValueSelection(FieldValue fieldValue, bool isSelected)
        {
            if (this.IsMultiSelect)
            {
                if (isSelected)
                {
                    // In a multi-select field selecting adds to the current values, while in a
                    // single-select field it replaces them.
                    this.Controller.AddValuesAndProcessState(this, new[] { fieldValue.Value });
                }
                else
                {
                    this.Controller.RemoveValuesAndProcessState(this, new[] { fieldValue.Value });
                }
            }
            else
            {
                if (isSelected)
                {
                    this.Controller.SetValuesAndProcessState(this, new[] { fieldValue.Value });
                }
                else
                {
                    this.Controller.RemoveValuesAndProcessState(this, new[] { fieldValue.Value });
                }
            }
        }

        /// <summary>
        /// Clears the selections.
        /// </summary>
        protected void ClearSelections()
        {
            this.Controller.SetValuesAndProcessState(this, null);
        }

        /// <summary>
        /// Sets the supplied value override.
        /// </summary>
        /// <param name="setValue">
        /// The set value to set.
        /// </param>
        protected virtual void ProcessSetValueOverride(SetFieldValueObligation setValue)
        {
            IMetadataProperty prop;
            if (this.Container.CurrentMetadata.TryFindProperty(this.Path, out prop))
            {
                // Only a property found in the current metadata is changed. An unmatched path is
                // skipped without any message.
                Logs.Metadata.DebugFormat("Instructed to set {0} to {1}", this.Path, string.Join(";", setValue.Values));
                prop.SetTo(setValue.Values);
            }
        }

        /// <summary>
        /// Called when the field raised the event indicating we're done with the update.
        /// </summary>
        protected virtual void OnEndingInternalUpdate()
        {
        }

        /// <summary>
        /// Parses the supplied input.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <param name="allowCaptionMatching">
        /// Whether to allow the input to match against captions rather than values.
        /// </param>
        /// <returns>
        /// Parsed input.
        /// </returns>
        protected virtual object[] ParseInput(string input, bool allowCaptionMatching = false)
        {
            // Input is split on ';' and ',', empty pieces are dropped, and spaces are trimmed.
            // Example: "a; b,,c " gives "a", "b", "c".
            List<string> strings = input.Split(this.splitChars, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim(' ')).ToList();

            for (int i = 0; i < strings.Count; i++)
            {
                string currentSplitVal = strings[i];

                // The fields are case insensitive, so we need to normalize the values to their canonical form here to 
                // allow the suggest-box to validate properly.
                string match = this.FieldValues.Where(n => string.Equals(n.Value as string, currentSplitVal, StringComparison.OrdinalIgnoreCase)).Select(n => n.Value as string).FirstOrDefault();

                if (match != null)
                {
                    strings[i] = match;
                }
                else if (allowCaptionMatching)
                {
                    string captionMatch = this.FieldValues.Where(n => string.Equals(n.Caption, currentSplitVal, StringComparison.OrdinalIgnoreCase)).Select(n => n.Value as string).FirstOrDefault();

                    if (captionMatch != null)
                    {
                        strings[i] = captionMatch;
                    }
                }
            }

            // Duplicates are removed after normalisation, so "A;a" becomes a single canonical
            // value when one exists. Distinct is case-sensitive, so "x;X" with no listed match
            // keeps both.
            return strings.Distinct().Cast<object>().ToArray();
        }

        /// <summary>
        /// Fires when the definition has changed and the field controller should update.
        /// </summary>
        protected override void OnDefinitionChanged()
        {
            base.OnDefinitionChanged();

            SchemaItem field = this.Definition;

            if (field != null)
            {
                this.caption = field.CaptionMultilingual.GetText();

                if (string.IsNullOrWhiteSpace(this.caption))
                {
                    // An empty or whitespace caption falls back to the field name, so Caption is
                    // never blank while a definition is set.
                    this.caption = this.Name;
                }

                this.description = field.DescriptionMultilingual.GetText();
                this.isEnabled = field.IsEnabled;
                this.isRequired = field.IsRequired;
                this.isVisible = field.IsVisible;
                this.toolTip = field.TooltipMultilingual.GetText();
                this.allowUnknownValues = field.AllowUnknownValues ?? false;
                // The type-in box is shown exactly when unknown values are allowed at definition
                // time. A later Update may change allowUnknownValues but leaves showTypeIn as it
                // is.
                this.showTypeIn = this.allowUnknownValues;
                this.hasBehavior = this.Definition.HasBehavior;
                this.autocompleteEnabled = field.AutocompleteEnabled ?? false;
                // A missing or non-positive MaxSelections becomes 1, so IsMultiSelect is true only
                // when the schema allows two or more. Example: MaxSelections 0 gives 1, and 3
                // stays 3.
                this.maxSelections = Math.Max(field.MaxSelections ?? 1, 1);
                // The minimum is clamped to at least zero and, for a required field, to at least
                // one. Example: MinSelections -2 and IsRequired true gives Max(Max(-2, 0), 1) = 1;
                // MinSelections null and not required gives 0.
                this.minSelections = Math.Max(Math.Max(field.MinSelections ?? 0, 0), this.isRequired ? 1 : 0);
                this.values = this.CreateValueSet(field.SchemaValueSet);
                // The count must be above one, not above zero, because CreateValueSet always
                // returns at least one entry. A schema with no values yields only the placeholder
                // InvalidFieldValue, and that alone does not count as having values.
                this.hasAvailableValues = this.values.Count() > 1;

                // Some people want the field to switch to a type-in metadata if there is no associated code-list items.
                // If the field is not required, and we can't infer this from the Field metadata, we set the minimum selections
                // to zero here, if minimum is 1.
                if (this.minSelections == 1)
                {
                    // This applies only to a field that is not required. Its minimum drops back to
                    // zero when there are no listed values and it is single select, or when there
                    // are listed values and it is multi select or accepts typed values. A required
                    // field always keeps a minimum of one.
                    if ((!this.hasAvailableValues && this.maxSelections == 1)
                        || (this.hasAvailableValues && (this.maxSelections > 1 || this.AllowUnknownValues)))
                    {
                        if (!this.isRequired)
                        {
                            this.minSelections = 0;
                        }
                    }
                }

                this.VisibleFieldValues = new VisibleFieldValues(this.values);
            }
        }

        /// <summary>
        /// Creates a value set from the supplied definition.
        /// </summary>
        /// <param name="definedValues">
        /// The supplied definition.
        /// </param>
        /// <returns>
        /// Value set.
        /// </returns>
        protected virtual ValueSet CreateValueSet(SchemaValueSet definedValues)
        {
            if (definedValues != null && definedValues.SchemaValues != null && definedValues.SchemaValues.Count > 0)
            {
                return new ValueSet(this.Controller.GetValues(this));
            }

            // With no schema values the set holds one disabled placeholder. This keeps the set
            // non-empty and gives UpdateValueSet something to select when a required field has no
            // choice.
            return new ValueSet(new FieldValue[] { new InvalidFieldValue(this, false) { IsEnabled = false } });
        }

        /// <summary>
        /// Updates the value set using the supplied evaluation property.
        /// </summary>
        /// <param name="valueSet">
        /// The value set.
        /// </param>
        /// <param name="evalProp">
        /// The evaluation property.
        /// </param>
        /// <param name="noValuesSelected">
        /// Whether no values are selected.
        /// </param>
        protected virtual void UpdateValueSet(ValueSet valueSet, IEvalProperty evalProp, out bool noValuesSelected)
        {
            bool hasEnabledValues = false;
            bool hasSelectedValues = false;

            if (this.HasAvailableValues)
            {
                FieldValue[] fieldValues = this.FieldValues.ToArray();

                if (fieldValues.Length > 0)
                {
                    int index = 0;
                    foreach (FieldValue fieldValue in fieldValues)
                    {
                        fieldValue.InternalIsSelected = this.MatchesAnyValue(fieldValue, evalProp.CurrentValues);

                        if (fieldValue is InvalidFieldValue)
                        {
                            // The placeholder is only offered for a required, single-select field
                            // that has known values and does not accept typed values. DateField is
                            // the exception and keeps the placeholder even when unknown values are
                            // allowed.
                            fieldValue.InternalIsEnabled = evalProp.IsRequired && (!evalProp.AllowUnknownValues || this.GetType() == typeof(DateField)) && evalProp.KnownValues.Count > 0 && this.MaxSelections <= 1;
                        }
                        else if (fieldValue is UserFieldValue)
                        {
                            // A user value stays only while it is still selected and typed values
                            // are still allowed. Otherwise it is taken out of the set.
                            fieldValue.InternalIsEnabled = fieldValue.InternalIsSelected && evalProp.AllowUnknownValues;

                            if (!fieldValue.InternalIsEnabled)
                            {
                                this.values.RemoveFieldValues(new[] { fieldValue });
                            }

                            hasEnabledValues |= fieldValue.IsEnabled;

                            if (evalProp.IsEnabled)
                            {
                                hasSelectedValues |= fieldValue.InternalIsSelected;
                            }
                        }
                        else if (fieldValue.Definition != null)
                        {
                            // regular item
                            fieldValue.InternalIsEnabled = evalProp.IsValueEnabled(fieldValue.Definition);
                            hasEnabledValues |= fieldValue.IsEnabled;

                            if (evalProp.IsEnabled)
                            {
                                hasSelectedValues |= fieldValue.InternalIsSelected;
                            }
                        }

                        // The index counts enabled entries but is never read after this.
                        if (fieldValue.IsEnabled)
                        {
                            ++index;
                        }
                    }
                }

                // When no listed value is enabled and nothing can be typed, the field is disabled,
                // because the user would have nothing to choose.
                if (!hasEnabledValues && !this.AllowUnknownValues)
                {
                    this.isEnabled = false;
                }
            }

            // Add user values not matched by a known value
            object[] currentUserValues = evalProp.CurrentValues.Where(value => !evalProp.KnownValues.Any(knownVal => this.ValuesMatch(knownVal.Value, value))).ToArray();

            // All existing user values are dropped and rebuilt from the current values, so one
            // typed value never shows up twice after repeated updates.
            FieldValue[] userValues = this.values.Where(fv => fv is UserFieldValue).ToArray();
            this.values.RemoveFieldValues(userValues);

            foreach (object unknownValue in currentUserValues)
            {
                this.AddUserValue(unknownValue);
                // Any typed value counts as a selection, even when the field itself is not
                // enabled.
                hasSelectedValues = true;
            }

            // A required field with listed values but nothing selected marks the placeholder as
            // selected, so the invalid state shows in the user interface.
            if (!hasSelectedValues && this.IsRequired && this.HasAvailableValues)
            {
                InvalidFieldValue invalidFieldValue = this.FieldValues.OfType<InvalidFieldValue>().FirstOrDefault();
                if (invalidFieldValue != null)
                {
                    invalidFieldValue.InternalIsSelected = true;
                }
            }

            noValuesSelected = !hasSelectedValues;
        }

        /// <summary>
        /// Adds a user value to the field.
        /// </summary>
        /// <param name="unknownValue">
        /// Unknown value to add.
        /// </param>
        protected virtual void AddUserValue(object unknownValue)
        {
            this.values.AddFieldValues(new[] { new UserFieldValue(this, unknownValue, true) });
        }

        /// <summary>
        /// Checks if the supplied field value matches any of the supplied values.
        /// </summary>
        /// <param name="fieldValue">
        /// The field value.
        /// </param>
        /// <param name="values">
        /// The values it should match.
        /// </param>
        /// <returns>
        /// True or false, indicating whether the field value matches any of the values in the collection.
        /// </returns>
        protected virtual bool MatchesAnyValue(FieldValue fieldValue, ReadOnlyCollection<object> values)
        {
            return values.Any(o => this.ValuesMatch(o, fieldValue.Value));
        }

        /// <summary>
        /// Updates the stored values of this field.
        /// </summary>
        /// <param name="prop">
        /// Property containing the values.
        /// </param>
        protected virtual void UpdateStoredValues(IEvalProperty prop)
        {
            this.Container.CurrentMetadata.SetValues(this.Path, prop.CurrentValues.ToArray());
        }
    }
}

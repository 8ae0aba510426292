/*
 * One selectable value of a Field. It holds the raw value, its caption, enabled, visible and
 * selected flags, a rank, an optional date, child nodes and per-label-set captions drawn from its
 * SchemaValue definition. Public selection changes go through the owning field's
 * ToggleValueSelection, while the Internal* setters change state silently. StartInternalUpdate and
 * EndInternalUpdate bracket batch changes and re-raise the main notifications at the end. Equality
 * and hashing depend only on Value, so entries with equal values compare equal whatever their
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Properties;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class FieldValue : RuntimeObject
    {
        private object value;
        private string caption;
        private bool isEnabled;
        private bool isVisible;
        protected bool isSelected;
        private int rank;

        private readonly string colorCode;
        private readonly MetaNodeCollection metaNodes;
        private readonly FieldValueCaptionSet valueCaptionSet;
        private DateTime? dateTime;

        /// <summary>
        /// After the definition-based constructor runs, this one replaces the value and caption and
        /// forces the entry to be enabled and visible with rank -1. A missing caption is asked from
        /// the controller for the new value.
        /// </summary>
        public FieldValue(Field field, SchemaValue definition, object value, string caption = null, bool isSelected = false) : this(field, definition, isSelected)
        {
            this.value = value;
            this.caption = caption ?? field.Controller.GetValueCaption(field, this.Value);
            this.Name = Caption;
            this.isEnabled = true;
            this.isVisible = true;
            this.rank = -1;
            this.isSelected = isSelected;
        }

        /// <summary>
        /// The definition is dereferenced immediately, so it must not be null. An explicit
        /// isSelected overrides the definition's flag.
        /// </summary>
        public FieldValue(Field field, SchemaValue definition, bool? isSelected = null)
        {
            this.Field = field;
            this.Definition = definition;
            this.metaNodes = new MetaNodeCollection(this.Field.Container, this.Field, this);
            this.Definition = definition;
            this.isEnabled = definition.IsEnabled;
            this.isVisible = definition.IsVisible;
            this.isSelected = definition.IsSelected;
            if (isSelected.HasValue)
            {
                this.isSelected = isSelected.Value;
            }
            this.rank = definition.Rank;
            this.value = definition.Value;
            // A multilingual caption in the definition takes precedence. Otherwise the controller
            // builds one from the value.
            if (definition.CaptionMultilingual != null)
            {
                this.caption = definition.CaptionMultilingual.GetText();
            }
            else
            {
                this.caption =  field.Controller.GetValueCaption(this.Field, this.Value);
            }
            // Null when the definition has no visual settings.
            this.colorCode = definition.VisualSettings?.ColorCode;
            // Per-label-set captions come from the owning field's schema, matched by this
            // definition's id.
            this.valueCaptionSet = new FieldValueCaptionSet(field.Definition.Schema, definition);
            Name = Caption;
        }

        internal Field Field { get; private set; }
        
        public virtual string Caption
        {
            get { return this.caption; }
            internal set { this.caption = value; }
        }

        public virtual ICaptionSet Captions { get { return this.valueCaptionSet; } }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            // IsVisible also depends on isEnabled, so both notifications are raised.
            internal set
            {
                this.isEnabled = value;
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// True when the entry was turned off at runtime although its definition enables it.
        /// </summary>
        public bool IsConditionallyDisabled { get { return !this.isEnabled && this.Definition.IsEnabled; } }

        public bool IsVisible
        {
            get { return this.isVisible && this.isEnabled; }
            internal set
            {
                this.isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public virtual bool IsUndefinedEntry { get { return false; } }

        public new virtual bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                // The setter stores nothing itself. The owning field decides how the selection
                // changes.
                this.Field.ToggleValueSelection(this, value);
            }
        }

        public int Rank
        {
            get { return this.rank; }
            internal set { this.rank = value; }
        }

        public int TrueIndex { get; set; }

        public SchemaValue Definition { get; private set; }

        public string ColorCode { get { return this.colorCode; } }

        public object Value
        {
            get { return this.value; }
            // Only values SerializableMetadataValue allows are accepted. The constructors write
            // the field directly, without this check.
            internal set
            {
                if (!SerializableMetadataValue.IsAllowedValue(value))
                {
                    throw new InvalidCastException(ErrorMessages.InstanceMustBeStringOrValueType);
                }
                this.value = value;
            }
        }

        public IEnumerable<Field> Fields { get { return this.metaNodes.OfType<Field>(); } }

        /// <summary>
        /// Gets a value indicating whether this instance has description.
        /// </summary>
        public bool HasDescription
        {
            get
            {
                if (this.Definition == null)
                {
                    return false;
                }
                // A missing multilingual description counts as no description.
                return !string.IsNullOrWhiteSpace(this.Definition.DescriptionMultilingual?.GetText());
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public virtual string Description
        {
            get
            {
                // Unlike HasDescription, this getter has no null checks, so callers should test
                // HasDescription first.
                return this.Definition.DescriptionMultilingual.GetText();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has tool tip.
        /// </summary>
        public bool HasToolTip
        {
            get
            {
                if (this.Definition == null)
                {
                    return false;
                }
                // A missing tooltip text counts as no tooltip, as for the description.
                return !string.IsNullOrWhiteSpace(this.Definition.ToolTipMultilingual?.GetText());
            }
        }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        public string ToolTip
        {
            get
            {
                // Dereferences without checks, so callers should test HasToolTip first.
                return this.Definition.ToolTipMultilingual.GetText();
            }
        }

        /// <summary>
        /// These setters change state without raising notifications and, for selection, without
        /// going through the field.
        /// </summary>
        internal virtual bool InternalIsEnabled { get { return this.isEnabled; } set { this.isEnabled = value; } }

        internal virtual bool InternalIsSelected { get { return this.isSelected; } set { this.isSelected = value; } }

        internal virtual DateTime? InternalDateTime { get { return this.dateTime; } set { this.dateTime = value; } }

        public override string ToString()
        {
            // In available-values mode this is the raw value text. Otherwise the field formats it,
            // so a DateField gives a yyyy-MM-dd date.
            return this.Field.HasAvailableValues ? string.Empty + this.value : this.Field.GetValueAsParseableString(this);
        }

        public bool Matches(object value)
        {
            // Uses the owning field's matching rules, so DateField's trailing-comma rule applies.
            return this.Field.ValuesMatch(this.value, value);
        }

        internal void RaisePropertyChanges()
        {
            OnPropertyChanged("IsEnabled");
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("Caption");
            OnPropertyChanged("IsSelected");
        }

        internal void StartInternalUpdate()
        {
            SuspendPropertyChanges();
        }

        internal void EndInternalUpdate()
        {
            // The four notifications are raised before notifications are resumed.
            RaisePropertyChanges();
            ResumePropertyChanges();
        }

        public override bool Equals(object obj)
        {
            var fv = obj as FieldValue;
            if (fv == null)
            {
                return false;
            }
            // A null and a non-null value are unequal, and two null values are equal.
            if (fv.value == null ^ this.value == null)
            {
                return false;
            }
            return (fv.value == null && this.value == null) || this.value.Equals(fv.value);
        }

        public override int GetHashCode()
        {
            // Matches Equals: null values hash to 0 and others use the value's own hash.
            return this.value == null ? 0 : this.Value.GetHashCode();
        }
    }
}

/*
 * Keeps date selections for a metadata field in one of two modes. When the field has available
 * values, each selected predefined entry holds prefix text as its Value and a date in
 * InternalDateTime, and the text form is "prefix,yyyy-MM-dd". Otherwise dates are kept as
 * UserFieldValue entries with the time stripped. Split parses incoming text or DateTime into a
 * prefix and a date, and Combine builds the text back. Writes go through
 * Controller.SetValuesAndProcessState, and UpdateStoredValues pushes runtime property values into
 * Container.CurrentMetadata. OnEndingInternalUpdate recomputes the cached showTypeIn flag that
 * ShowTypeIn reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataSystem.Controllers;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    /// <summary>
    /// Represents a metadata field in an aggregate.
    /// </summary>
    public class DateField : Field
    {
        /// <summary>
        /// Only date
        /// </summary>
        public const string FormatDateOnly = "yyyy-MM-dd";

        /// <summary>
        /// Cached at the end of each internal update: true when there are no available values or a
        /// prefix is selected. Until then it is false, which also makes ShowTypeIn false.
        /// </summary>
        private bool showTypeIn;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateField"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="path">The path.</param>
        /// <param name="controller">The controller.</param>
        public DateField(MetadataContainer container, MetaPath path, FieldController controller) : base(container, path, controller)
        {
        }

        /// <summary>
        /// Gets or sets the current values as text.
        /// </summary>
        /// <value></value>
        public override string ValueAsText
        {
            get
            {

                // In either mode, Value yields a DateTime only when a selected entry carries a
                // date.
                object value = this.Value;
                if (value is DateTime)
                {
                    var d = (DateTime)value;
                    // A selected prefix wins over the type-based formats, so prefix "Due" gives
                    // "Due," followed by the date in yyyy-MM-dd form, even for time-only types.
                    if (!string.IsNullOrWhiteSpace(this.DatePrefix))
                    {
                        return Combine(this.DatePrefix, d);
                    }
                    if (this.Definition.ItemType is DateFieldType)
                    {
                        return d.ToString(FormatDateOnly);
                    }
                    if (this.Definition.ItemType is TimeFieldType)
                    {
                        return d.ToString("HH:mm:ss");
                    }
                    // Fields that are neither date-only nor time-only use the round-trip "o"
                    // format.
                    return d.ToString("o");
                }
                // Fallback when Value holds no DateTime. With no prefix and no date, Combine
                // returns an empty string.
                if (this.FieldValue != null)
                {
                    return Combine(this.DatePrefix, this.FieldValue.InternalDateTime);
                }
                return string.Empty;
            }
            set
            {
                this.Value = value;
            }
        }

        public override string ValueAsCaptions
        {
            get
            {
                DateTime? d = default(DateTime?);
                // Reads the base field's value rather than this class's Value, and never includes
                // the prefix.
                var value = base.Value;
                if (value is DateTime)
                {
                    d = (DateTime)value;
                }
                else
                {
                    if (this.FieldValue != null)
                    {
                        d = this.FieldValue.InternalDateTime;
                    }
                }
                if (d.HasValue)
                {
                    if (this.Definition.ItemType is DateFieldType)
                    {
                        return d.Value.ToString(FormatDateOnly);
                    }
                    if (this.Definition.ItemType is TimeFieldType)
                    {
                        return d.Value.ToString("HH:mm:ss");
                    }
                    return d.Value.ToString("o");
                }
                return string.Empty;
            }
            set
            {
                this.Value = value;
            }
        }

        public virtual FieldValue FieldValueIgnoringDate
        {
            // Returns the first entry from the controller's selected date values, or null when
            // there is none.
            get { return this.Controller.GetSelectedDateFieldValues(this).Select(n => n).FirstOrDefault(); }
            set
            {
                // Only the entry's Value (its prefix text) is copied, so the date in the assigned
                // entry is not carried over. Null is ignored.
                if (value != null)
                {
                    Value = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether any attached fieldvalues has a description.
        /// </summary>
        /// <value></value>
        public override bool ValuesHaveDescription { get { return this.Controller.GetSelectedDateFieldValues(this).Any(x => x.HasDescription); } }

        /// <summary>
        /// Gets or sets the date prefix.
        /// </summary>
        /// <value>The date prefix.</value>
        public string DatePrefix
        {
            get
            {
                string prefix;
                DateTime? date;
                // The prefix is null when the base value is a DateTime, or is text without a comma
                // that parses as a date.
                Split(base.Value, out prefix, out date);
                return prefix;
            }
            // Goes through the Value setter. Assigning "Due" splits to prefix "Due" with no date,
            // so Combine sends just "Due" to the controller.
            set { this.Value = value; }
        }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value></value>
        public override object Value
        {
            get
            {
                // Available-values mode returns the date of the first selected, enabled, valid
                // entry that has one. The prefix is dropped, and the result is null if no entry
                // has a date.
                if (HasAvailableValues)
                {
                    var dateTimes = this.FieldValues.Where(fv => !(fv is InvalidFieldValue) && (fv.IsEnabled) && (fv.IsSelected) && fv.InternalDateTime.HasValue).Select(selected => (selected.InternalDateTime).Value).ToArray();
                    
                    return dateTimes.Length == 0 ? null : (object)dateTimes[0];
                }
                // Without available values, the value is that of the first selected, enabled
                // user-entered entry.
                FieldValue customValue = this.FieldValues.FirstOrDefault(fv => fv is UserFieldValue && fv.IsEnabled && fv.IsSelected);
                if (customValue != null)
                {
                    return customValue.Value;
                }
                return null;
            }
            set
            {
                // Null clears the field through the controller.
                if (value == null)
                {
                    this.Controller.SetValuesAndProcessState(this, null, false, false);
                    return;
                }
                // Values that SerializableMetadataValue does not allow are ignored without any
                // change.
                if (SerializableMetadataValue.IsAllowedValue(value))
                {
                    string prefix;
                    DateTime? date;
                    Split(value, out prefix, out date);
                    // An empty prefix keeps the current one, so assigning a bare DateTime while
                    // "Due" is selected sends "Due," plus that date.
                    prefix = string.IsNullOrEmpty(prefix) ? this.DatePrefix : prefix;
                    if (HasAvailableValues)
                    {
                        this.Controller.SetValuesAndProcessState(this, new object[] { Combine(prefix, date) }, false, false);
                        return;
                    }
                    // Text that does not parse to a date leaves date null. StripTime drops the
                    // null, so an empty array is sent.
                    this.Controller.SetValuesAndProcessState(this, StripTime(new object[] {date}).ToArray(), false, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current values.
        /// </summary>
        /// <value></value>
        public override object[] Values
        {
            get
            {
                // Entries without a date are left out in both modes. This mode yields
                // "prefix,date" strings and the other yields DateTime objects.
                if (HasAvailableValues)
                {
                    return
                        this.FieldValues.Where(fv => !(fv is InvalidFieldValue) && (fv.IsEnabled) && (fv.IsSelected) && fv.InternalDateTime.HasValue).Select(selected => Combine((string)selected.Value, selected.InternalDateTime)).Cast<object>().ToArray();
                }
                return
                    this.FieldValues.Where(fv => !(fv is InvalidFieldValue) && (fv.IsEnabled) && (fv.IsSelected) && fv.InternalDateTime.HasValue).Select(selected => (selected.InternalDateTime).Value).Cast<object>().ToArray();
            }
            set
            {
                // Null clears the selections directly instead of going through the controller.
                if (value != null) { this.Controller.SetValuesAndProcessState(this, value, true, false); } else { this.ClearSelections(); }
            }
        }
        /// <summary>
        /// Gets or sets the date time.
        /// </summary>
        /// <value>The date time.</value>
        public DateTime? DateValue
        {
            // Reads and writes through Value, so setting a date keeps the current prefix, or
            // strips the time when there are no available values.
            get { return (DateTime?) Value; }
            set { Value = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [show type in].
        /// </summary>
        /// <value><c>true</c> if [show type in]; otherwise, <c>false</c>.</value>
        public override bool ShowTypeIn { get { return base.ShowTypeIn && this.showTypeIn; } }

        /// <summary>
        /// Gets a value indicating whether [show date entry].
        /// </summary>
        /// <value><c>true</c> if [show date entry]; otherwise, <c>false</c>.</value>
        public bool ShowDateEntry { get { return !IsForceSelect; } }

        /// <summary>
        /// Gets the value as parseable string.
        /// </summary>
        /// <param name="fv">The fv.</param>
        /// <returns></returns>
        public override string GetValueAsParseableString(FieldValue fv)
        {
            // Dates are always rendered date-only here, whatever the item type. A DateTime Value
            // is checked first, then the entry's own date.
            object value = fv.Value;
            if (value is DateTime)
            {
                var d = (DateTime)value;
                return d.ToString(FormatDateOnly);
            }
            if (fv is InvalidFieldValue)
            {
                return string.Empty;
            }
            if (fv.InternalDateTime.HasValue) { return fv.InternalDateTime.Value.ToString(FormatDateOnly); }
            // Concatenating with string.Empty turns a null value into an empty string.
            return string.Empty + fv.Value;
        }

        /// <summary>
        /// Tries to convert.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="allowCaptionMatching">if set to <c>true</c> [allow caption matching].</param>
        /// <param name="convertedValue">The converted value.</param>
        /// <returns></returns>
        public override bool TryConvertValue(object value, bool allowCaptionMatching, out object convertedValue)
        {
            // Other inputs are converted with Convert.ToDateTime under the current culture. A
            // failure is logged and returns false with a null result.
            if (value is DateTime) { convertedValue = value; return true; }
            try { convertedValue = Convert.ToDateTime(value); return true; }
            catch (Exception ex) { Logs.Metadata.Error("Failed to convert entry to DateTime", ex); convertedValue = null; return false; }
        }

        /// <summary>
        /// Generates the caption.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string GenerateCaption(DateTime value)
        {
            // Uses the current culture's short formats. Types other than date-only or time-only
            // get the short date followed directly by the short time.
            return this.Definition.ItemType is DateFieldType ? value.ToShortDateString() : this.Definition.ItemType is TimeFieldType ? value.ToShortTimeString() : value.ToShortDateString() + value.ToShortTimeString();
        }

        /// <summary>
        /// Accepts the unknown value.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        public override bool AcceptsUnknownValue(object val)
        {
               // Any text containing a comma, that is a "prefix,date" entry, is accepted even when
               // unknown values are not allowed.
               return this.AllowUnknownValues || (val is string && ((string)val).Contains(","));
        }

        /// <summary>
        /// Values the type of the matches of the specified field.
        /// </summary>
        /// <param name="val1">The val1.</param>
        /// <param name="val2">The val2.</param>
        /// <returns></returns>
        public override bool ValuesMatch(object val1, object val2)
        {
            if (val1 == null && val2 == null)
            {
                return true;
            }
            // The type test leaves non-string inputs null, so a date compared with text never
            // matches.
            var s1 = val1 is string ? (string)val1 : null;
            var s2 = val2 is string ? (string)val2 : null;
            // A trailing comma is ignored, so "Due" matches "Due,". Values that are not strings,
            // such as dates, match only an equal value.
            return s1 == null && s2 == null ? Equals(val1, val2) : string.Equals(s1, s2, StringComparison.OrdinalIgnoreCase) || string.Equals(s1, s2 + ",", StringComparison.OrdinalIgnoreCase) || string.Equals(s1 + ",", s2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares only the prefix before the first comma, so "Due,&lt;date1&gt;" matches
        /// "due,&lt;date2&gt;" and "Due". Nulls match only each other.
        /// </summary>
        public virtual bool ValuesMatchWithoutDate(object val1, object val2)
        {
            if (val1 == null && val2 == null)
            {
                return true;
            }
            // One value being null is a mismatch once the both-null case is handled.
            if (val1 == null || val2 == null)
            {
                return false;
            }

            var s1 = val1 as string;
            var s2 = val2 as string;

            // Not both strings or both not strings.
            if (s1 == null ^ s2 == null)
            {
                return false;
            }

            if (s1 != null)
            {
                // Cuts each string at its first comma. A string without a comma is compared whole.
                int i1 = s1.IndexOf(',');
                if (i1 != -1)
                {
                    s1 = s1.Substring(0, i1);
                }
            }

            if (s2 != null)
            {
                int i2 = s2.IndexOf(',');
                if (i2 != -1)
                {
                    s2 = s2.Substring(0, i2);
                }
            }

            // Non-string pairs, such as two dates, fall back to Equals.
            return s1 == null ? val1.Equals(val2) : string.Equals(s1, s2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the policy property value.
        /// </summary>
        /// <returns></returns>
        public override string GetPolicyPropertyValue()
        {
            // Uses the round-trip "o" format of the full date and time, or an empty string when
            // there is no date.
            return !this.DateValue.HasValue ? string.Empty : this.DateValue.Value.ToString("o");
        }

        /// <summary>
        /// Examples: ("Due", d) gives "Due,yyyy-MM-dd", (null, d) gives the date alone, ("Due",
        /// null) gives "Due" because the trailing comma is trimmed, and (null, null) gives "".
        /// </summary>
        internal static string Combine(string prefix, DateTime? date)
        {
            return (string.Empty + prefix + (!string.IsNullOrEmpty(prefix) ? "," : null) + (date.HasValue ? date.Value.ToString(FormatDateOnly) : null)).TrimEnd(',');
        }

        /// <summary>
        /// Raises the change notifications.
        /// </summary>
        protected internal override void RaiseChangeNotifications()
        {
            // The date-specific notifications are raised before the base notifications.
            OnPropertyChanged("ValuesHaveDescription");
            OnPropertyChanged("FieldValueIgnoringDate");
            OnPropertyChanged("DateValue");
            OnPropertyChanged("DatePrefix");
            OnPropertyChanged("SelectedDatePrefix");
            OnPropertyChanged("ShowTypeIn");
            base.RaiseChangeNotifications();
        }

        /// <summary>
        /// Updates the stored values.
        /// </summary>
        /// <param name="prop">The prop.</param>
        protected override void UpdateStoredValues(IEvalProperty prop)
        {
            // Available-values mode reads the date from the property's runtime data. When no date
            // is present, it returns without touching the metadata or AllowUnknownValues.
            if (HasAvailableValues)
            {
                object dateTimeValue = prop.GetRuntimeData("Date.Value");
                if (dateTimeValue == null)
                {
                    return;
                }
                // Finds the entry whose prefix text equals the property's first current value,
                // using an exact, case-sensitive comparison.
                FieldValue selectedValue = this.FieldValues.FirstOrDefault(fv => string.Equals((string)fv.Value, (string)(prop.CurrentValues.FirstOrDefault())));
                if (selectedValue != null)
                {
                    // The combined text is stored and the date is also recorded on the entry, so
                    // the Value and Values getters see it.
                    this.Container.CurrentMetadata.SetValues(this.Path, new object[] { Combine((string)selectedValue.Value, (DateTime)dateTimeValue) });
                    selectedValue.InternalDateTime = (DateTime)dateTimeValue;
                }
                else
                {
                    this.Container.CurrentMetadata.SetValues(this.Path, null);
                }
                // The runtime data must hold a bool under this key at this point, because it is
                // unboxed directly.
                bool allowUnknownValues = (bool)prop.GetRuntimeData("Date.UserCanChange");
                this.AllowUnknownValues = allowUnknownValues;
                return;
            }
            // Without available values, only DateTime values are stored, each truncated to
            // midnight.
            this.Container.CurrentMetadata.SetValues(this.Path, StripTime(prop.CurrentValues.ToArray()).ToArray());            
        }

        /// <summary>
        /// Handles a change of the field definition.
        /// </summary>
        protected override void OnDefinitionChanged()
        {
            base.OnDefinitionChanged();
            if (this.Definition != null)
            {
                // The invalid placeholder entry is hidden for date fields.
                this.FieldValues.ShowInvalidField = false;
                if (this.IsForceSelect && this.HasAvailableValues)
                {
                    // With forced selection and available values, the date can only be attached to
                    // a predefined prefix.
                    this.AllowUnknownValues = false;
                }
            }
        }

        protected override void OnEndingInternalUpdate()
        {
          // Must run before the base call so the flag is current when the update ends and
          // notifications go out.
          this.showTypeIn = !this.HasAvailableValues || !string.IsNullOrWhiteSpace(this.DatePrefix);
            base.OnEndingInternalUpdate();
        }

        protected override void AddUserValue(object unknownValue)
        {
            string prefix;
            DateTime? date;
            Split(unknownValue, out prefix, out date);
            // An unknown value with a date is attached to the first selected, enabled predefined
            // entry. Without a date, or without such an entry, nothing changes.
            if (HasAvailableValues)
            {
                if (date.HasValue)
                {
                    var fieldValueWithoutDate = this.FieldValues.FirstOrDefault(fv => (fv.IsEnabled) && (fv.IsSelected) && !(fv is UserFieldValue) && !(fv is InvalidFieldValue));
                    if (fieldValueWithoutDate != null)
                    {
                        fieldValueWithoutDate.InternalDateTime = date;
                        return;
                    }
                }
            }
            else
            {
                if (date.HasValue)
                {
                    // The date is kept both as the entry's Value and as its InternalDateTime, so
                    // the Value and Values getters find it.
                    var customValue = new UserFieldValue(this, date, true) { InternalDateTime = date };
                    this.FieldValues.AddFieldValues(new[] { customValue });
                }
            }
        }

        protected override bool MatchesAnyValue(FieldValue fieldValue, System.Collections.ObjectModel.ReadOnlyCollection<object> values)
        {
            // Matching ignores the date part, so a selection survives when only its date changes.
            return values.Any(o => ValuesMatchWithoutDate(fieldValue.Value, o));
        }

        /// <summary>
        /// Rules: a DateTime gives only a date. Text without a comma parses as a date if it can, or
        /// else the whole text is the prefix. Text with exactly one comma splits into prefix and
        /// date, and an unparseable date becomes null. Text with more commas, or any other input,
        /// gives null for both.
        /// </summary>
        private static void Split(object value, out string prefix, out DateTime? date)
        {
            prefix = null;
            date = default(DateTime?);
            if (value is DateTime)
            {
                date = (DateTime)value;
                return;
            }
            var s = value as string;
            if (!string.IsNullOrWhiteSpace(s))
            {
                var ss = s.Split(',');
                if (ss.Length == 1)
                {
                    DateTime date1;
                    // TryParse uses the current culture's date formats.
                    if (DateTime.TryParse(s, out date1))
                    {
                        date = date1;
                    }
                    else
                    {
                        prefix = ss[0];
                    }
                }
                else if (ss.Length == 2)
                {
                    prefix = ss[0];
                    DateTime date1;
                    if (DateTime.TryParse(ss[1], out date1))
                    {
                        date = date1;
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields only DateTime items, each rebuilt at midnight with an unspecified Kind.
        /// Nulls and other types are dropped.
        /// </summary>
        private static IEnumerable<object> StripTime(IEnumerable<object> p)
        {
            foreach (var date in p.OfType<DateTime>())
            {
                yield return new DateTime(date.Year, date.Month, date.Day);
            }
        }
    }
}

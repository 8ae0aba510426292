/*
 * Supplies a default title, description and value for a feature setting, optionally with edit
 * tags. The short constructor sets no tags. The long one chains to it, validates, then splits the
 * tag string and records the flags. Attribute constructors run when the attribute is read by
 * reflection, so the exception the long one can throw surfaces there, not at compile time.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class ConfigurationFeatureSettingDefaultsAttribute : Attribute
    {
        private readonly string _title;
        private readonly string _description;
        private readonly string _defaultValue;
        private readonly string[] _editTags;
        private readonly bool _editTagsAreMandatory;
        private readonly bool _editTagsIncludeTmiFields;
        private readonly bool _hasEditTags;
        private readonly bool _isReadOnly;
        private readonly bool _valueUsedInEditor;
        /// <summary>
        /// The initializer covers the short constructor; the long one overwrites it with its
        /// argument.
        /// </summary>
        private readonly bool _allowSettingInValueToBeUsedInTemplateString = true;

        public ConfigurationFeatureSettingDefaultsAttribute(string title, string description, string defaultValue, bool isReadOnly = false)
        {
            _title = title;
            _description = description;
            _defaultValue = defaultValue;
            _hasEditTags = false;
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Chaining runs the short constructor first, so the title, description, default and
        /// read-only values are set before the checks below.
        /// </summary>
        public ConfigurationFeatureSettingDefaultsAttribute(string title, string description, string defaultValue, string editTags, bool editTagsAreMandatory = false, bool editTagsIncludeTmiFields = false, bool isReadOnly = false, bool valueUsedInEditor = false, bool allowSettingInValueToBeUsedInTemplateString = true) : this(title, description, defaultValue, isReadOnly)
        {
            // Throws when the tags are null or empty and editTagsIncludeTmiFields is false; with
            // that flag true, null tags are allowed and leave HasEditTags false and EditTags null.
            if (String.IsNullOrEmpty(editTags) && !editTagsIncludeTmiFields)
            {
                throw new InvalidOperationException("Either provide the edit tags or mark the feature setting to use Tmi fields");
            }

            // An empty string passes the check above when the Tmi flag is set; it then gives
            // HasEditTags true and one empty tag.
            if (editTags != null)
            {
                _hasEditTags = true;
                // Example: "A;B" gives ["A", "B"]; "A;;B" keeps an empty middle entry, and a
                // trailing ';' adds an empty last one.
                _editTags = editTags.Split(';');
            }
            _editTagsAreMandatory = editTagsAreMandatory;
            _editTagsIncludeTmiFields = editTagsIncludeTmiFields;

            _isReadOnly = isReadOnly;
            _valueUsedInEditor = valueUsedInEditor;
            _allowSettingInValueToBeUsedInTemplateString = allowSettingInValueToBeUsedInTemplateString;
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
        }

        public string Title
        {
            get { return _title; }
        }

        public string Description
        {
            get { return _description; }
        }

        public bool HasEditTags
        {
            get { return _hasEditTags; }
        }

        public IEnumerable<string> EditTags
        {
            // Null whenever HasEditTags is false.
            get { return _editTags; }
        }

        public bool EditTagsAreMandatory
        {
            get { return _editTagsAreMandatory; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public bool EditTagsIncludeTmiFields
        {
            get { return _editTagsIncludeTmiFields; }
        }

        public bool ValueUsedInEditor
        {
            get { return _valueUsedInEditor; }
        }

        public bool AllowSettingInValueToBeUsedInTemplateString
        {
            get { return _allowSettingInValueToBeUsedInTemplateString; }
        }
    }
}

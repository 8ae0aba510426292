/*
 * Holds one directory account as a map from attribute names to single strings, seeded with the
 * sAMAccountName entry, and provides static helpers that flatten directory property collections
 * into text. ToResultItem reads a DirectoryEntry: it takes the first account-name value, then for
 * each requested attribute stores its values joined with ';', or an empty string when the entry
 * lacks it. Group derives from this type and copies these attributes.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;

namespace Nordato.Domain.Types.ActiveDirectory
{
    public class ResultItem
    {
        /// <summary>
        /// The account name is kept only as the sAMAccountName entry of Attributes, so
        /// SamAccountName and Attributes cannot disagree; the default gives an empty name, and a
        /// null argument is stored as null.
        /// </summary>
        public ResultItem(string samAccountName = "")
        {
            this.Attributes = new Dictionary<string, string>
            {
                {Constants.ActiveDirectory.CommonAttributes.SamAccountName, samAccountName}
            };
        }

        /// <summary>Gets the SAM account name.</summary>
        public string SamAccountName
        {
            // Throws KeyNotFoundException if a caller removes the sAMAccountName key from the
            // public dictionary; SetAttribute with that key replaces the name.
            get { return this.Attributes[Constants.ActiveDirectory.CommonAttributes.SamAccountName]; }
        }

        /// <summary>
        /// Represents an attribute of an account
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Sets an attribute on the single result item accountl
        /// </summary>
        /// <param name="attributeName">The name of the attribute</param>
        /// <param name="value">The value of the attribute</param>
        public void SetAttribute(string attributeName, string value)
        {

            // Whitespace-only names are rejected the same way as null ones. Keys are
            // case-sensitive, so 'mail' and 'Mail' become two entries. A null value is accepted
            // and stored.
            if (string.IsNullOrWhiteSpace(attributeName))
            {
                throw new ArgumentNullException(nameof(attributeName), "The attribute name cannot be empty");
            }
            if (Attributes.ContainsKey(attributeName))
            {
                Attributes[attributeName] = value;
            }
            else
            {
                Attributes.Add(attributeName, value);
            }
        }

        public override string ToString()
        {
            // Returns the stored account name, which is empty for items built without one and may
            // be null.
            return this.SamAccountName;
        }

        #region Methods

        public static string GetPropertyValue(PropertyValueCollection i_values)
        {
            // Only the first value is read; a null collection, no values or a null first value all
            // give an empty string, so a missing attribute looks the same as an empty one.
            if (i_values == null || i_values.Count <= 0 || i_values[0] == null)
            {
                return string.Empty;
            }

            return i_values[0].ToString();
        }

        public static string GetMultiValueAttributeString(PropertyValueCollection i_multiValuedAttribute)
        {
            var builder = new StringBuilder();
            // Keeps only non-empty string values; byte arrays such as objectSid, numbers and dates
            // are dropped because the 'as string' cast gives null for them. A null collection
            // throws once the loop starts.
            foreach (var variant in i_multiValuedAttribute)
            {
                if (variant != null)
                {
                    var val = variant as string;
                    if (!string.IsNullOrEmpty(val))
                    {
                        builder.AppendFormat("{0};", val);
                    }
                }
            }
            // TrimEnd removes every trailing ';', including ones inside the last value: values 'a'
            // and 'b;' build 'a;b;;' and return 'a;b'. A value that itself holds ';' cannot be
            // told apart from two values.
            return builder.ToString().TrimEnd(';');
        }

        /// <summary>Returns strings from attribute</summary>
        /// <param name="i_multiValuesAttribute">Attribute</param>
        /// <returns>List of strings of attribute</returns>
        public static IEnumerable<string> GetMultiValuedAttributeStrings(
            PropertyValueCollection i_multiValuesAttribute)
        {
            var attributeVales = new List<string>();
            foreach (var attribute in i_multiValuesAttribute)
            {
                if (attribute != null)
                {
                    // Unlike the joining overloads, ToString keeps non-string values, so a byte
                    // array shows up as 'System.Byte[]' instead of being dropped.
                    var val = attribute.ToString();
                    if (!string.IsNullOrEmpty(val))
                    {
                        attributeVales.Add(val);
                    }
                }
            }

            return attributeVales.ToArray();
        }

        /// <summary>The get multi value attribute string.</summary>
        /// <param name="iMultiValuedAttribute">The i_multi valued attribute.</param>
        /// <returns>The System.String.</returns>
        public static string GetMultiValueAttributeString(
            ResultPropertyValueCollection iMultiValuedAttribute)
        {
            // Same joining rules as the PropertyValueCollection overload, applied to the values of
            // a directory search result.
            var builder = new StringBuilder();
            foreach (var variant in iMultiValuedAttribute)
            {
                if (variant != null)
                {
                    var val = variant as string;
                    if (!string.IsNullOrEmpty(val))
                    {
                        builder.AppendFormat("{0};", val);
                    }
                }
            }
            return builder.ToString().TrimEnd(';');
        }

        /// <summary>Converts ActiveDirectory entry into ResultItem</summary>
        /// <param name="entry">The entry.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>The ResultItem.</returns>
        public static ResultItem ToResultItem(DirectoryEntry entry, params string[] attributes)
        {
            //Adding SAM account attribute to result
            string samAccountName = string.Empty;
            // The account name is taken from the first value through GetPropertyValue, not from
            // the ';'-joined form used for the other attributes.
            if (entry.Properties.Contains(Constants.ActiveDirectory.CommonAttributes.SamAccountName))
            {
                samAccountName = GetPropertyValue(entry.Properties[Constants.ActiveDirectory.CommonAttributes.SamAccountName]);
            }

            var output = new ResultItem(samAccountName);

            // Every requested name ends up as a key, holding an empty string when the entry lacks
            // it. Names already present are skipped, so duplicates and sAMAccountName keep their
            // first value: for ('mail', 'sAMAccountName', 'mail') the result has exactly the keys
            // sAMAccountName and mail.
            foreach (var attribute in attributes)
            {
                if (!output.Attributes.ContainsKey(attribute))
                {
                    var multiValue = string.Empty;
                    if (entry.Properties.Contains(attribute))
                    {
                        multiValue = GetMultiValueAttributeString(entry.Properties[attribute]);
                    }
                    output.Attributes.Add(attribute, multiValue);
                }
            }

            return output;
        }

        #endregion
    }
}

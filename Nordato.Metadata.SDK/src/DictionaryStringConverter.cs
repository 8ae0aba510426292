/*
 * Turns a string-to-string map into one delimited line and back. Each pair is written as name,
 * divider, value, property divider, and any property divider inside a value is replaced by an
 * escape string. Parsing shields that escape with a placeholder before splitting, then restores
 * the bare divider. With the defaults, {a: "x|y", b: "z"} becomes a=x\|y|b=z| and parses back to
 * the same map.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Nordato.Metadata.SDK
{
    public static class DictionaryStringConverter
    {
        public const char DefaultNameValueDivider = '=';
        public const char DefaultPropertyDivider = '|';
        public const string DefaultFieldDividerReplacement = @"\|";

        public static string FromDictionary(Dictionary<string, string> dictionaryIn)
        {
            return FromDictionary(dictionaryIn, DefaultNameValueDivider, DefaultPropertyDivider, DefaultFieldDividerReplacement);
        }

        public static string FromNameValuePair(string name, string value)
        {
            return FromNameValuePair(name, value, DefaultNameValueDivider, DefaultPropertyDivider, DefaultFieldDividerReplacement);
        }

        public static string FromDictionary(Dictionary<string, string> dictionaryIn, char nameValueDivider, char propertyDivider, string propertyDividerReplacement)
        {
            // A null map or null escape gives an empty string rather than an exception, and
            // FromNameValuePair drops entries with a null or empty name.
            if (dictionaryIn == null || propertyDividerReplacement == null)
                return string.Empty;
            var returnValue = new StringBuilder();

            foreach (var pair in dictionaryIn)
            {
                var nameValue = FromNameValuePair(pair.Key, pair.Value, nameValueDivider, propertyDivider, propertyDividerReplacement);
                returnValue.Append(nameValue);
            }

            return returnValue.ToString();

        }

        private static string FromNameValuePair(string name, string value, char nameValueDivider, char propertyDivider, string propertyDividerReplacement)
        {
            if (string.IsNullOrEmpty(name) || propertyDividerReplacement == null)
                return string.Empty;
            // Null values are written as empty, so they come back as "" after parsing, not null.
            if (value == null)
                value = string.Empty;
            // Only the value is escaped; names are written as given.
            if (value.Contains(propertyDivider.ToString()))
                value = value.Replace(propertyDivider.ToString(), propertyDividerReplacement);
            return name + nameValueDivider.ToString() + value + propertyDivider.ToString(); //// need to add a propertyDivider here since we have limited ability to replace the property divider character in the user set data
        }

        public static Dictionary<string, string> FromString(string stringIn)
        {
            return FromString(stringIn, DefaultNameValueDivider, DefaultPropertyDivider, DefaultFieldDividerReplacement);
        }

        public static Dictionary<string, string> FromString(string stringIn, char nameValueDivider, char propertyDivider, string propertyDividerReplacement)
        {
            var returnValue = new Dictionary<string, string>();
            string[] props = null;
            if (string.IsNullOrEmpty(stringIn) || propertyDividerReplacement == null)
                return returnValue;

            if (propertyDividerReplacement.Length == 0 || !stringIn.Contains(propertyDividerReplacement))  // NOTE: this is a performance hack, most mapping strings don't have a field divider replacement string contained in them
                props = stringIn.Split(propertyDivider);
            else
            {
                // Example: "a=x\|y|b=z|" becomes "a=x{%DIV%}y|b=z|" and splits into three parts,
                // and the first part is restored to "a=x|y". The trailing empty part has no
                // name-value divider and is skipped below.
                props = stringIn.Replace(propertyDividerReplacement, "{%DIV%}").Split(propertyDivider);
                for (var i = 0; i < props.Length; i++)
                {
                    if (props[i].Contains("{%DIV%}"))
                        props[i] = props[i].Replace("{%DIV%}", propertyDivider.ToString());
                }
            }


            foreach (string s in props)
            {
                // Splits at the first name-value divider only, so values may contain '='
                // themselves; the name is trimmed but the value keeps its spaces.
                var index = s.IndexOf(nameValueDivider);
                if (index != -1)
                {
                    var name = s.Substring(0, index).Trim();
                    var value = s.Substring(index + 1);
                    try
                    {
                        returnValue.Add(name, value);
                    }
                    catch (Exception) 
                    {
                        //If we try to add duplicate keys throw the last one away.
                    }
                }
            }
            return returnValue;
        }

    }
}

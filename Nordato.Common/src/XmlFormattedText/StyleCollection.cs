using System;
using System.Collections.Generic;

namespace Nordato.Common.XmlFormattedText
{
    /// <summary>
    /// Holds lower-cased CSS property names and values for one node; the first value added for a
    /// name wins.
    /// </summary>
    internal class StyleCollection
    {
        public Dictionary<string, string>.KeyCollection AttributeNames
        {
            get { return styleAttributesCollection.Keys; }
        }

        public string this[string key]
        {
            get { return styleAttributesCollection[key]; }
        }

        public void ReadStyle(string styleText)
        {
            if (!String.IsNullOrWhiteSpace(styleText))
            {
                // "color: red; ;font-size:12pt" gives the pairs color=red and font-size=12pt;
                // empty pairs are skipped.
                string[] attibutes = styleText.Split(StyleAttributeValuePairSeparator, StringSplitOptions.RemoveEmptyEntries);
                foreach (var attribute in attibutes)
                {
                    if (!String.IsNullOrWhiteSpace(attribute))
                    {
                        string[] attributeNameValue = attribute.Split(StyleAttributeValueSeparator, StringSplitOptions.RemoveEmptyEntries);
                        string attributeName = null;
                        string attributeValue = null;
                        if (attributeNameValue.Length >= 1)
                            attributeName = attributeNameValue[0].ToLower().Trim();
                        if (attributeNameValue.Length >= 2)
                            attributeValue = attributeNameValue[1].ToLower().Trim();

                        // Pairs missing a name or a value are dropped.
                        if (!String.IsNullOrWhiteSpace(attributeName) && !String.IsNullOrWhiteSpace(attributeValue))
                        {
                            AddStyleAttribute(attributeName, attributeValue);
                        }
                    }
                }
            }
        }

        public void AddStyleAttribute(string attributeName, string attributeValue)
        {
            // Later duplicates are ignored rather than overwriting, which lets a node's own style
            // win over imported parent style.
            if (!styleAttributesCollection.ContainsKey(attributeName))
            {
                styleAttributesCollection.Add(attributeName, attributeValue);
            }
        }

        /// <summary>
        /// Copies only names not already set, so the child's values take precedence over inherited
        /// ones.
        /// </summary>
        public void ImportStyle(StyleCollection source)
        {
            if (source != null)
            {
                foreach (string attributeName in source.AttributeNames)
                {
                    AddStyleAttribute(attributeName, source[attributeName]);
                }
            }
        }

        private readonly Dictionary<string, string> styleAttributesCollection = new Dictionary<string, string>();

        private static readonly char[] StyleAttributeValuePairSeparator = new char[] { ';' };
        private static readonly char[] StyleAttributeValueSeparator = new char[] { ':' };

    }
}

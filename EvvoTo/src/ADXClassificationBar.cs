/*
 * Plain data classes describing a classification scheme. A config holds comparison and restriction
 * flags, a main label with its allowed values, extra labels, and header and footer template
 * strings. Each value carries display text, colors, an id, and a list of first/second string
 * pairs.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvvoTo
{
    class ClassificationConfig
    {
        public bool compareFlot = false;
        public bool compareHeader = false;
        public bool compareFooter = false;
        public bool disallowLower = false;
        public bool disallowMultipleInHeader = false;
        public string mainLabelName = string.Empty;
        public List<ClassificationValue> mainLabelValues = new List<ClassificationValue>();
        public List<ClassificationLabel> additionalLabels = new List<ClassificationLabel>();

        public string headerTemplate = string.Empty;
        public string footerTemplate = string.Empty;
    }


    class DependentValue
    {
        public string first = string.Empty;
        public string second = string.Empty;
    }

    class ClassificationColors
    {
        public string HEX = string.Empty;
        /// <summary>
        /// Color.Empty marks a value whose color has not been set, and HEX starts as an empty
        /// string alongside it.
        /// </summary>
        public Color ARGB = Color.Empty;
    }

    class ClassificationValue
    {
        public string name = string.Empty;
        public string text = string.Empty;
        public ClassificationColors colors = new ClassificationColors();
        public string id = string.Empty;
        public List<DependentValue> mapping = new List<DependentValue>();
    }

    class ClassificationLabel
    {
        public string name = string.Empty;
        public List<ClassificationValue> values = new List<ClassificationValue>();
    }
}

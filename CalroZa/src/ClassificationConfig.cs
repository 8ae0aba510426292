/*
 * Plain data classes that carry a classification setup: a main label name with its values, extra
 * labels, header and footer templates and comparison flags. Two records tie a document pointer to
 * either a custom XML part or a Nordato label name and value. Each classification value owns its
 * own colors object and a list of first/second mapping pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CalroZa
{
    class ClassificationConfig
    {
        public bool compareFlot;
        public bool compareHeader;
        public bool compareFooter;
        public bool disallowLower;
        public bool disallowMultipleInHeader;

        public string mainLabelName;
        public List<ClassificationValue> mainLabelValues;
        public List<ClassificationLabel> additionalLabels;

        public string headerTemplate;
        public string footerTemplate;
        
        
        /// <summary>
        /// Every flag starts false, every string empty and both lists allocated, so a new config
        /// can be enumerated without null checks.
        /// </summary>
        public ClassificationConfig()
        {
            compareFlot            = false;
            compareHeader          = false;
            compareFooter          = false;
            disallowLower          = false;
            disallowMultipleInHeader = false;

            mainLabelName          = String.Empty;
            mainLabelValues        = new List<ClassificationValue>();            
            additionalLabels       = new List<ClassificationLabel>();

            headerTemplate         = String.Empty;
            footerTemplate         = String.Empty;
        }
    }

    class DependentValue
    {
        public string first;
        public string second;

        public DependentValue()
        {
            first  = String.Empty;
            second = String.Empty;
        }
    }

    /// <summary>
    /// ARGB starts as Color.Empty, whose IsEmpty is true, which sets it apart from any color
    /// actually assigned.
    /// </summary>
    class ClassificationColors
    {
        public Color ARGB = Color.Empty;
        public int WDColor = -1;
    }

    class ClassificationValue
    {
        public string name;
        public string text;
        public ClassificationColors colors;
        public string id;
        public List<DependentValue> mapping;


        /// <summary>
        /// Each value gets its own colors object and mapping list, so changing one value's colors
        /// does not touch another's.
        /// </summary>
        public ClassificationValue()
        {
            name      = String.Empty;
            text      = String.Empty;
            colors    = new ClassificationColors();
            id        = String.Empty;
            mapping   = new List<DependentValue>();
        }
    }

    class ClassificationLabel
    {
        public string name;
        public List<ClassificationValue> values;

        public ClassificationLabel()
        {
            name   = String.Empty;
            values = new List<ClassificationValue>();
        }
    }
    
    /// <summary>
    /// xmlParts stays null and docPtr zero until set, so code reading a fresh instance must check
    /// for both.
    /// </summary>
    class ClassifiedDocumentInfo
    {
        public IntPtr                        docPtr;
        public Microsoft.Office.Core.CustomXMLParts xmlParts;
        public string                        xmlPartId;

        public ClassifiedDocumentInfo()
        {
            docPtr     = IntPtr.Zero;
            xmlParts   = null;
            xmlPartId  = String.Empty;
        }
    }

    class ClassifiedDocumentInfoNordato
    {
        public IntPtr docPtr;
        public string labelName;
        public string labelValue;

        public ClassifiedDocumentInfoNordato()
        {
            docPtr    = IntPtr.Zero;
            labelName = String.Empty;
            labelValue = String.Empty;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Drawing;

namespace LorreRex
{
  class ClassificationConfig
  {
    /// <summary>
    /// Boolean switches read from the configuration; all default to off.
    /// </summary>
    public Boolean compareFlot;//compare first line of text
    public Boolean compareHeader;//compare the header text with classification
    public Boolean compareFooter;//compare the footer text with classification
    public Boolean disallowLower;//if the user is trying to downgrade
    public Boolean disallowMultipleInHeader;

    public String mainLabelName;
    public List<ClassificationValue> mainLabelValues;

    public List<ClassificationLabel> additionalLabels;

    public String headerTemplate;
    public String footerTemplate;

    public ClassificationConfig()
    {
      compareFlot = false;
      compareHeader = false;
      compareFooter = false;
      disallowLower = false;
      disallowMultipleInHeader = false;
      mainLabelName = String.Empty;
      mainLabelValues = new List<ClassificationValue>();
      additionalLabels = new List<ClassificationLabel>();
      headerTemplate = String.Empty;
      footerTemplate = String.Empty;
    }
  }

  /// <summary>
  /// first is the dependent label name and second is one allowed value for it.
  /// </summary>
  class DependentValue
  {
    public String first;
    public String second;
    public DependentValue()
    {
      first = String.Empty;
      second = String.Empty;
    }
  }

  class ClassificationColors
  {
    public Color ARGB = Color.Empty;
    /// <summary>
    /// A value of -1 means no Word color has been set.
    /// </summary>
    public int WDColor = -1;
    public ClassificationColors()
    {
    }
  }

  class ClassificationValue
  {
    public String name;
    public String text;
    public ClassificationColors colors;
    public String id;
    public List<DependentValue> mapping;

    public ClassificationValue()
    {
      name = String.Empty;
      text = String.Empty;
      colors = new ClassificationColors();
      id = String.Empty;
      mapping = new List<DependentValue>();
    }
  }

  class ClassificationLabel
  {
    public String name;
    public List<ClassificationValue> values;

    public ClassificationLabel()
    {
      name = String.Empty;
      values = new List<ClassificationValue>();
    }
  }

  class ClassifiedDocumentInfo
  {
    /// <summary>
    /// Used only for identity comparison against Marshal.GetIUnknownForObject results.
    /// </summary>
    public IntPtr docPtr; // pointer to the document (for locating when saving/opening etc)
    public Microsoft.Office.Core.CustomXMLParts xmlParts; //array with the info read from xml
    public String xmlPartId;//the id of the xml holding the additional data (ics path etc)

    public ClassifiedDocumentInfo()
    {
      docPtr = System.IntPtr.Zero;
      xmlParts = null;
      xmlPartId = String.Empty;
    }
  }

  // Nordato's label known for a document, checked when saving, printing, sending
  class ClassifiedDocumentInfoNordato
  {
    /// <summary>
    /// This must be the IUnknown pointer, because CheckNordatoFeatures matches on exactly that value.
    /// </summary>
    public IntPtr docPtr; // pointer to the document (for locating it in the list)
    public String labelName;  // Nordato label name for this document
    public String labelValue; // Nordato label value for this document 

    public ClassifiedDocumentInfoNordato()
    {
      docPtr = System.IntPtr.Zero;
      labelName = String.Empty;
      labelValue = String.Empty;
    }
  }
}

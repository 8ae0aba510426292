/*
 * Checks a Word document's classification against the add-in's configuration, judging the document
 * by its custom document properties and by the text in the first section's header and footer.
 * IsMislabeledNordato reads the label properties, validates them against mClassificationCfg,
 * builds the expected marking from the header and footer templates and searches for it as a whole
 * word. CheckNordatoFeatures runs before save, print or send: it compares the label cached per
 * document in mClassifiedDocsNordato with the current property value, then blocks, asks for
 * justification or re-runs mislabel detection. Every COM object obtained here is released in a
 * finally block.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.InteropServices.ComTypes;
using System.Linq;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using static LorreRex.AddinModule;

namespace LorreRex
{
  /// <summary>
  ///   Add-in Express Add-in Module
  /// </summary>
  public partial class AddinModule
  {
    /// <summary>
    /// One static client is shared by the whole class, with a five-minute timeout.
    /// </summary>
    private static readonly HttpClient mHttpClient = new HttpClient() { Timeout = TimeSpan.FromMinutes(5) };

    //Print a message with the name and value of the custom properties of the document
    private void PrintCustomProperties(Microsoft.Office.Interop.Word.Document doc)
    {
      if (doc == null)
      {
        return;
      }
      Microsoft.Office.Core.DocumentProperties docProperties = null;
      Microsoft.Office.Core.DocumentProperty prop = null;
      try
      {
        docProperties = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
        if (docProperties != null)
        {
          docProperties.ToString();
          int count = docProperties.Count;
          // Office collections are 1-based, so the index runs from 1 to Count inclusive.
          for (int index = 1; index <= count; ++index)
          {
            prop = docProperties[index];
            WriteLog(LogLevel.INFO, "Property name: " + prop.Name + ", Property value: " + prop.Value.ToString());
            if (prop != null)
            {
              Marshal.ReleaseComObject(prop);
            }
            // Each property is released inside the loop and the variable is cleared. The finally
            // block then only releases a property left over when an exception interrupts an
            // iteration.
            prop = null;
          }
        }
      }
      catch (Exception e)
      {
        WriteLog(LogLevel.EXCEPTION, "PrintCustomProperties: " + e.Message);
      }
      finally
      {
        if (prop != null)
        {
          Marshal.ReleaseComObject(prop);
        }

        if (docProperties != null)
        {
          Marshal.ReleaseComObject(docProperties);
        }
      }
    }

    // returns information from Header of first section; the header could either be FirstPage Header or Primary Header
    private String GetFirstPageHeaderText(Microsoft.Office.Interop.Word.Document doc)
    {
      String headerText = String.Empty;
      Microsoft.Office.Interop.Word.Section section = null;
      Microsoft.Office.Interop.Word.Sections sections = null;
      Microsoft.Office.Interop.Word.HeadersFooters headers = null;
      Microsoft.Office.Interop.Word.HeaderFooter header = null;
      try
      {
        sections = doc.Sections;
        // Only the first section is examined.
        section = sections[1];
        headers = section.Headers;
        // The first-page header is preferred. The primary header is read only when the first-page
        // one does not exist.
        header = headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
        if (header.Exists)
        {
          headerText += GetHeaderFooterText(header);
        }
        else
        {
          // try primary header
          Marshal.ReleaseComObject(header);
          // Cleared before the indexer call so that, if reading the primary header throws, the
          // finally block does not release the same object twice.
          header = null;
          header = headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
          if (header.Exists)
          {
            headerText += GetHeaderFooterText(header);
          }
        }
      }
      catch (Exception)
      {
        // no header available
      }
      finally
      {
        // Release runs in reverse order of acquisition: header, collection, section, sections.
        if (header != null)
        {
          Marshal.ReleaseComObject(header);
        }

        if (headers != null)
        {
          Marshal.ReleaseComObject(headers);
        }

        if (section != null)
        {
          Marshal.ReleaseComObject(section);
        }

        if (sections != null)
        {
          Marshal.ReleaseComObject(sections);
        }
      }
      return headerText;
    }

    /// <summary>
    /// Same lookup as GetFirstPageHeaderText but for footers. Failures are logged with the
    /// exception message before an empty string is returned.
    /// </summary>
    private String GetFirstPageFooterText(Microsoft.Office.Interop.Word.Document doc)
    {
      String footerText = String.Empty;
      Microsoft.Office.Interop.Word.Section section = null;
      Microsoft.Office.Interop.Word.Sections sections = null;
      Microsoft.Office.Interop.Word.HeadersFooters footers = null;
      Microsoft.Office.Interop.Word.HeaderFooter footer = null;
      try
      {
        sections = doc.Sections;
        section = sections[1];
        footers = section.Footers;
        footer = footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
        if (footer.Exists)
        {
          footerText += GetHeaderFooterText(footer);
        }
        else
        {
          // try primary footer
          Marshal.ReleaseComObject(footer);
          footer = null;
          footer = footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
          if (footer.Exists)
          {
            footerText += GetHeaderFooterText(footer);
          }
        }
      }
      catch (Exception e)
      {
        WriteLog(LogLevel.EXCEPTION, "GetFirstPageFooterText: " + e.Message);
        // no Footer available
      }
      finally
      {
        if (footer != null)
        {
          Marshal.ReleaseComObject(footer);
        }

        if (footers != null)
        {
          Marshal.ReleaseComObject(footers);
        }

        if (section != null)
        {
          Marshal.ReleaseComObject(section);
        }

        if (sections != null)
        {
          Marshal.ReleaseComObject(sections);
        }
      }
      return footerText;
    }

    /// <summary>
    /// Returns true with mislabelReason set when the document's labels are missing, unknown or not
    /// reflected in the header or footer. On success it fills labelTextToShow and
    /// dependentLabelTextToShow, and it appends "name:value" strings to labels without clearing
    /// them. The whole check holds mSettingsLock, so mClassificationCfg is read consistently
    /// throughout.
    /// </summary>
    private bool IsMislabeledNordato(Microsoft.Office.Interop.Word.Document doc, ref String labelTextToShow, ref String dependentLabelTextToShow, ref List<String> labels, ref String mislabelReason)
    {
      lock (mSettingsLock)
      {
        String mainValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

        // check if main label name or value are missing
        if (mainValue.Length == 0)
        {
          mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
          return true;
        }

        // check for Unrecognized Classification Value
        int mainValueIndex = FindValue(mainValue, mClassificationCfg.mainLabelValues);
        // The main value must match one of the configured main label values, otherwise the
        // document counts as mislabeled.
        if (mainValueIndex == -1)
        {
          mislabelReason = "Unrecognized Classification Label Value";
          return true;
        }
        labelTextToShow = mClassificationCfg.mainLabelValues[mainValueIndex].text;
        labels.Add(mClassificationCfg.mainLabelName + ":" + mainValue);

        // 1. get the 1st dependent label name only; take into account only dependent labels for the main label
        String dependentLabelName = String.Empty;
        List<DependentValue> dependentLabelmapping = mClassificationCfg.mainLabelValues[mainValueIndex].mapping;
        if (dependentLabelmapping.Count > 0)
        {
          // Only the first mapping entry's first field names the dependent label. The other
          // entries only supply allowed values through their second field.
          dependentLabelName = dependentLabelmapping[0].first;
        }

        // 2. get the dependent labels values
        String[] dependentValues = new String[0];
        List<String> additionalLabelsText = new List<String>();
        if (dependentLabelName.Length > 0)
        {
          String dependentLabelValue = GetCustomProperty(doc, dependentLabelName);

          // check if dependentLabelValue is missing but required
          if (dependentLabelValue.Length <= 0)
          {
            mislabelReason = "Dependent Label Name or Value is missing from Custom Properties";
            return true;
          }

          // split dependent value to output multiple 
          dependentValues = dependentLabelValue.Split(new string[] { ";" }, StringSplitOptions.None);
          // For example, with two mapping entries, "A;B;C" gives three values, which exceeds the
          // count and is rejected.
          if (dependentValues.Length > dependentLabelmapping.Count)
          {
            mislabelReason = "Wrong Dependent Label Values in Custom Properties";
            return true;
          }

          // check if each dependent value is recognized
          bool allRecognized = true;
          // Every split value must equal some mapping entry's second field. Recognized values are
          // appended to labels as they are found, even if a later value then fails.
          foreach (string dependentValue in dependentValues)
          {
            bool found = false;
            foreach (DependentValue mapping in dependentLabelmapping)
            {
              if (dependentValue == mapping.second)
              {
                found = true;
                labels.Add(dependentLabelName + ":" + dependentValue);
                break;
              }
            }

            if (!found)
            {
              allRecognized = false;
            }
          }

          if (!allRecognized)
          {
            mislabelReason = "Wrong Dependent Label Values in Custom Properties";
            return true;
          }

          // check Additional Label Name & Values

          bool allAdditional = false;
          bool nameNotFound = true;
          // Looks for an additional label with the same name as the dependent label, so that
          // display text can be collected for each dependent value.
          foreach (ClassificationLabel additional in mClassificationCfg.additionalLabels)
          {
            if (dependentLabelName == additional.name)
            {
              foreach (string dependentValue in dependentValues)
              {
                bool found = false;
                foreach (ClassificationValue value in additional.values)
                {
                  if (value.name == dependentValue)
                  {
                    additionalLabelsText.Add(value.text);
                    found = true;
                    break;
                  }
                }

                if (!found)
                {
                  allAdditional = true;
                  break;
                }
              }
              nameNotFound = false;
              break;
            }
          }

          // If no additional label has that name, or any value has no text entry, the method
          // reports "not mislabeled" and skips the header and footer comparison entirely.
          if (nameNotFound || allAdditional)
          {
            return false;
          }
        }

        String dependentLabelTextToCompare = String.Empty;
        if (dependentLabelName.Length > 0)
        {
          // The collected texts are joined with ";". For example, ["X", "Y"] becomes "X;Y", which
          // replaces %%CLASSIFICATION_DEPENDENT_LABEL%% in the templates.
          int totalValuesCount = additionalLabelsText.Count;
          for (int v = 0; v < totalValuesCount; v++)
          {
            dependentLabelTextToCompare += additionalLabelsText[v];
            if (v != totalValuesCount - 1)
            {
              dependentLabelTextToCompare += ";";
            }
          }
        }

        dependentLabelTextToShow = dependentLabelTextToCompare;

        // get Header for comparison
        if (mClassificationCfg.compareHeader)
        {
          // %%OR%% support
          String headerText = GetFirstPageHeaderText(doc);

          // A template may hold several alternatives separated by %%OR%%. They are tried in order
          // and the first that matches wins.
          String[] templates = mClassificationCfg.headerTemplate.Split(new string[] { "%%OR%%" },
                             StringSplitOptions.None);
          bool found = false;
          foreach (String template in templates)
          {
            String expectedHeader = template.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[mainValueIndex].text);
            expectedHeader = expectedHeader.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextToCompare);

            int pos = 0;
            // Scans every occurrence of the expected text until one stands alone as a whole word
            // according to isSeparate.
            while (pos != -1)
            {
              pos = headerText.IndexOf(expectedHeader, pos);
              if (pos != -1)
              {
                int endPos = pos + expectedHeader.Length;
                if (isSeparate(headerText, pos, endPos))
                {
                  found = true;
                  // The matched marking is cut out so that the remaining header text can be
                  // checked for other markings.
                  headerText = headerText.Remove(pos, expectedHeader.Length);
                  break;
                }
                else
                {
                  // Moves past a rejected match. For example, with "SECRET" in "TOPSECRET SECRET",
                  // the hit at 3 follows 'P', so pos becomes 9. The next hit at 10 follows a space
                  // and ends the text, so it matches. Math.Max guarantees progress of at least one
                  // character, and reaching the end stops the scan.
                  pos = endPos < headerText.Length ? Math.Max(endPos, pos + 1) : -1;
                }
              }
            }

            if (found)
            {
              break;
            }
          }

          if (!found)
          {
            mislabelReason = "No Classification in the Header";
            return true;
          }

          if (mClassificationCfg.disallowMultipleInHeader)
          {
            if (headerText.Length > 0)
            {
              // After removing the expected marking, any other configured label name or value left
              // in the header counts as a second marking.
              if (multipleDifferentMarkings(headerText))
              {
                mislabelReason = "Multiple classifications in the Header are disallowed";
                return true;
              }
              // else no other label name or value for any of the catagories in the config, even incomplete ones
            }
            // else the only header was the classification itself
          }
        }

        // get Footer for comparison
        if (mClassificationCfg.compareFooter)
        {
          // %%OR%% support
          String footerText = GetFirstPageFooterText(doc);

          // Mirrors the header logic using footerTemplate and the first-page or primary footer
          // text.
          String[] templates = mClassificationCfg.footerTemplate.Split(new string[] { "%%OR%%" },
                             StringSplitOptions.None);
          bool found = false;
          foreach (String template in templates)
          {
            String expectedFooter = template.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[mainValueIndex].text);
            expectedFooter = expectedFooter.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextToCompare);

            int pos = 0;
            while (pos != -1)
            {
              pos = footerText.IndexOf(expectedFooter, pos);
              if (pos != -1)
              {
                int endPos = pos + expectedFooter.Length;
                if (isSeparate(footerText, pos, endPos))
                {
                  found = true;
                  // The matched footer marking is removed before the leftover text is checked.
                  footerText = footerText.Remove(pos, expectedFooter.Length);
                  break;
                }
                else
                {
                  pos = endPos < footerText.Length ? Math.Max(endPos, pos + 1) : -1;
                }
              }
            }

            if (found)
            {
              break;
            }
          }

          if (!found)
          {
            mislabelReason = "No Classification in the Footer";
            return true;
          }

          // The footer's multiple-marking check is gated by the same disallowMultipleInHeader flag
          // used for the header.
          if (mClassificationCfg.disallowMultipleInHeader)
          {
            if (footerText.Length > 0)
            {
              if (multipleDifferentMarkings(footerText))
              {
                mislabelReason = "Multiple classifications in the Footer are disallowed";
                return true;
              }
              // else no other label name or value for any of the catagories in the config, even incomplete ones
            }
            // else the only footer was the classification itself
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Substring search, not whole-word: it returns true if the text contains the main label name,
    /// any additional label name, or the name or display text of any configured value.
    /// </summary>
    private bool multipleDifferentMarkings(String text)
    {
      if (text.IndexOf(mClassificationCfg.mainLabelName) != -1) return true;

      foreach (ClassificationValue value in mClassificationCfg.mainLabelValues)
      {
        if (text.IndexOf(value.name) != -1 || text.IndexOf(value.text) != -1) return true;
      }

      foreach (ClassificationLabel label in mClassificationCfg.additionalLabels)
      {
        if (text.IndexOf(label.name) != -1) return true;
        foreach (ClassificationValue value in label.values)
        {
          if (text.IndexOf(value.name) != -1 || text.IndexOf(value.text) != -1) return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A match counts as separate only when the character before begin and the character at end are
    /// a space, vertical tab, carriage return, line feed or tab. A match at the very start or end
    /// of the text also qualifies.
    /// </summary>
    private bool isSeparate(String text, int begin, int end)
    {
      if (begin > 0)
      {
        switch (text[begin - 1])
        {
          case ' ':
          case '\v':
          case '\r':
          case '\n':
          case '\t':
            break;
          default:
            return false;
        }
      }

      if (end < text.Length)
      {
        switch (text[end])
        {
          case ' ':
          case '\v':
          case '\r':
          case '\n':
          case '\t':
            break;
          default:
            return false;
        }
      }

      return true;
    }

    // Cleanup for add-in created document and actual Nordato check
    // Nordato check happens versus second set of headers-footers
    // Nordato headers are separated by this symbol: " "
    private String CleanupNordatoShit(String headerFooterText)
    {
      // The two bytes are decoded as UTF-8 to form the delimiter string. Every occurrence of it is
      // then replaced with an ordinary space.
      byte[] bytes = new byte[2];
      bytes[0] = 194;
      bytes[1] = 160;
      string nordatoHeadersDelimiter = Encoding.UTF8.GetString(bytes);

      // Replace nordato header delimiter with spaces
      headerFooterText = headerFooterText.Replace(nordatoHeadersDelimiter, " ");
      return headerFooterText;
    }

    /// <summary>
    /// Returns the first label that has a non-empty custom property. The main label is checked
    /// first, then additional labels in configuration order. Both outputs stay empty if none has a
    /// value.
    /// </summary>
    private void FindLabelInCustomProperties(Microsoft.Office.Interop.Word.Document doc, out String labelName, out String labelValue)
    {
      labelName = String.Empty;
      labelValue = String.Empty;
      lock (mSettingsLock)
      {
        //check the main catagory
        labelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);
        if (labelValue.Length > 0)
        {
          labelName = mClassificationCfg.mainLabelName;
          return;
        }

        foreach (ClassificationLabel additionalLabel in mClassificationCfg.additionalLabels)
        {
          labelValue = GetCustomProperty(doc, additionalLabel.name);
          if (labelValue.Length > 0)
          {
            labelName = additionalLabel.name;
            return;
          }
        }
      }
    }

    // checks Nordato's labels when saving, printing, sending
    // if Nordato label diff 
    //    Overriding not allowed: 
    //      - block the operation
    //    Forcing User Justification: 
    //      - User Justification
    //      - update the cached Nordato label and log the event
    // if no Nordato label delta and Forcing Correct Labels
    //          - re-run mislabeling detection
    private bool CheckNordatoFeatures(Microsoft.Office.Interop.Word.Document doc)
    {
      bool cancel = false;
      // The cached-label comparison only matters when overriding is disallowed or a justification
      // is required. The forced-correctness check below runs regardless.
      if (!mAllowOverrideClassification || mForceUserToJustify)
      {
        String nordatoLabelName = String.Empty;
        String nordatoLabelValue = String.Empty;
        int nordatoLabelIdx = -1;

        // COM identity is compared through IUnknown pointers, so a document matches its list entry
        // whatever wrapper is held. The pointer is released right after the lookup because
        // GetIUnknownForObject adds a reference.
        IntPtr docPointer = Marshal.GetIUnknownForObject(doc);

        // get nordato label name and value from the doc stored in the list
        lock (mClassifiedDocsLock)
        {
          for (int docIdx = 0; docIdx < mClassifiedDocsNordato.Count; docIdx++)
          {
            if (docPointer == mClassifiedDocsNordato[docIdx].docPtr)
            {
              nordatoLabelIdx = docIdx;
              nordatoLabelName = mClassifiedDocsNordato[nordatoLabelIdx].labelName;
              nordatoLabelValue = mClassifiedDocsNordato[nordatoLabelIdx].labelValue;
              break;
            }
          }
        }

        Marshal.Release(docPointer);

        if (nordatoLabelIdx != -1)
        {
          // Nordato has labeled this document, get title label name and value from doc Custom properties
          String diffLabelName = String.Empty;
          // The current value of the cached label's property, compared with the value cached for
          // this document.
          String diffLabelValue = GetCustomProperty(doc, nordatoLabelName);

          // Check for changes in Nordato label
          if (diffLabelValue != nordatoLabelValue)
          {
            if (!mAllowOverrideClassification)
            {
              // Block document
              cancel = true;

              WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: classification overriden");
              // The message argument alternates a placeholder token and its value, each terminated
              // by a NUL character.
              FileClassificationBlockedMessageBox("%CLASSIFICATION_LABEL%\0" + nordatoLabelName + ":" + nordatoLabelValue + "\0");
            }
            else
            {
              if (mForceUserToJustify)
              {
                String mainText;
                // If this returns true, the changed value is cleared and the operation is
                // cancelled. Otherwise the change is accepted and the cache is updated below.
                if (GetOverrideClassifyJustification("%FILE%\0" + doc.Name + "\0%CLASSIFICATION_LABEL%\0" + nordatoLabelName + ":" + nordatoLabelValue + "\0", out mainText))
                {
                  // allow
                  diffLabelValue = string.Empty;
                  cancel = true;
                  WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: UJ");
                }
                else
                {
                  // tampered with the label
                  if (diffLabelValue.Length > 0)
                  {
                    // The label keeps its name but has a new value, which becomes the cached
                    // value.
                    diffLabelName = nordatoLabelName;

                    // downgrade, update the cache with new mark
                    mClassifiedDocsNordato[nordatoLabelIdx].labelValue = diffLabelValue;
                  }
                  else
                  {
                    // Nordato removed
                    FindLabelInCustomProperties(doc, out diffLabelName, out diffLabelValue);
                    if (diffLabelName.Length > 0)
                    {
                      // add-in label found
                      mClassifiedDocsNordato[nordatoLabelIdx].labelName = diffLabelName;
                      mClassifiedDocsNordato[nordatoLabelIdx].labelValue = diffLabelValue;
                    }
                    else
                    {
                      // add-in label not found, remove from the list
                      lock (mClassifiedDocsLock)
                      {
                        mClassifiedDocsNordato.RemoveAt(nordatoLabelIdx);
                      }
                    }
                  }
                }

                // Log this event
                SendUserClassificationEvent(doc, nordatoLabelName, nordatoLabelValue, diffLabelName, diffLabelValue, mainText, cancel);
              }
            } // else if (mAllowOverrideClassification)
          }
        }
      } // if (!mAllowOverrideClassification || mForceUserToJustify)

      // if not delta, forceToCorrectClassification still needed?
      if (!cancel && mForceCorrectClassification)
      {
        String diffMainValue, diffMainText, diffDependentText, diffMislabelReason;
        List<String> diffLabels;

        // Even with an unchanged label, a document that fails the mislabel check is blocked, and a
        // popup shows the reason.
        if (IsMislabeled(INTEGRATION_TYPE.NORDATO, doc, out diffMainValue, out diffMainText, out diffLabels, out diffDependentText, out diffMislabelReason))
        {
          // forceToCorrectClassification
          ShowMislabeledPopup(doc.Name, diffMislabelReason);
          cancel = true;

          WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: mislabeled");
        }
      }

      return cancel;
    }

    // This class allows wrapping an HWND into an object that implements System.Windows.Forms.IWin32Window
    private class WindowHandle : System.Windows.Forms.IWin32Window
    {
      private IntPtr _hwnd;
      public WindowHandle(IntPtr handle)
      {
        _hwnd = handle;
      }

      public IntPtr Handle
      {
        get { return _hwnd; }
      }
    }

    /// <summary>
    /// Holds a matched configuration value, the raw custom-property value, and a set date kept as
    /// text. Each starts empty or null.
    /// </summary>
    internal class MSIPLabel
    {
      public ClassificationValue valueFromConfig;
      public String valueFromCustomProps;
      public String setDate;
      public MSIPLabel()
      {
        valueFromConfig = null;
        valueFromCustomProps = String.Empty;
        setDate = String.Empty;
      }
    }

    /// <summary>
    /// Callback signature for the Win32 EnumWindows function. Returning false stops the
    /// enumeration.
    /// </summary>
    private delegate bool EnumWindowsProc(
      IntPtr hWnd,// handle to top-level window 
      IntPtr lParam// application-defined value 
      );

    /// <summary>
    /// Each member's value equals the number in its name.
    /// </summary>
    private enum HOST_VERSION
    {
      UNDEFINED = 0,
      V12 = 12,
      V14 = 14,
      V15 = 15,
      V16 = 16
    }

    /// <summary>
    /// CheckNordatoFeatures passes NORDATO to IsMislabeled.
    /// </summary>
    private enum INTEGRATION_TYPE
    {
      UNDEFINED,
      ELVEDOR,
      NORDATO,
      BJ,
      MS,
      DISABLED
    }

    /// <summary>
    /// COM interop declaration of IOleWindow under its standard interface ID. The methods must stay
    /// in this order because COM calls them by vtable position.
    /// </summary>
    [ComImport]
    [Guid("00000114-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {
      void GetWindow(out IntPtr phwnd);
      void ContextSensitiveHelp([In, MarshalAs(UnmanagedType.Bool)] bool fEnterMode);
    }

    private enum PLUGIN_STATUS
    {
      ON,
      OFF
    }
  }

}

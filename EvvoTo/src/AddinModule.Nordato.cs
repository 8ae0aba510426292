/*
 * Reads classification settings from XML and checks whether an Excel workbook is correctly
 * labeled. A workbook passes when its custom document properties carry a recognized main label
 * value and, where configured, valid dependent values, and when the first worksheet's header and
 * footer contain the expected marking text. The two mislabel checks first resolve the main value
 * with FindValue. They then validate the dependent values against the mapping and the additional
 * labels, expand the header and footer templates, and search the text gathered by
 * GetFirstPageHeaderText and GetFirstPageFooterText, which read each section through GetRawText. A
 * match must stand between whitespace or the ends of the text (isSeparate), and with the
 * multiple-marking option any leftover marking text is rejected (multipleDifferentMarkings). Both
 * checks and FindLabelInCustomProperties hold mSettingsLock while reading mClassificationCfg.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using AddinExpress.XL;
using System.Timers;

namespace EvvoTo
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Parses a settings XML string into a Settings object and returns whatever was filled
        /// before any failure. A malformed string, or a missing mAttributeInternal node, makes the
        /// ChildNodes access throw; the exception is logged and a default or partly filled result
        /// comes back rather than null.
        /// </summary>
        private Settings SettingsFromXML(string xmlSettings)
        {
            Settings result = new Settings();


            // Create an XML document object
            XmlDocument xmlDocument = new XmlDocument();
            // Load the XML document in memory.
            try
            {
                xmlDocument.LoadXml(xmlSettings);
                // mAttributeInternal is used as an XPath expression for the root element. Only
                // that node's direct children are examined, so deeper elements are reached only
                // through the hdr, ftr and wm handlers.
                XmlNodeList classes = xmlDocument.SelectSingleNode(mAttributeInternal).ChildNodes;

                // Element names are matched exactly and case-sensitively. Unknown children are
                // ignored, and a repeated simple element overwrites the earlier one, so the last
                // occurrence wins.
                foreach (XmlNode node in classes)
                {
                    if (node.Name == "attrValue")
                    {
                        result.propValue = node.InnerText;
                    }
                    else if (node.Name == "timestamp")
                    {
                        result.timestamp = node.InnerText;
                    }
                    else if (node.Name == "customPropName")
                    {
                        result.customPropName = node.InnerText;
                    }
                    else if (node.Name == "userName")
                    {
                        result.userName = node.InnerText;
                    }
                    else if (node.Name == "computerName")
                    {
                        result.computerName = node.InnerText;
                    }
                    else if (node.Name == "hdr")
                    {
                        // hdr and ftr share one parser, which fills the header and footer objects
                        // already held by result rather than replacing them.
                        HeaderFooterSettingsFromXML(node.ChildNodes, result.header);
                    }
                    else if (node.Name == "ftr")
                    {
                        HeaderFooterSettingsFromXML(node.ChildNodes, result.footer);
                    }
                    else if (node.Name == "wm")
                    {
                        WatermarkSettingsFromXML(node.ChildNodes, result.watermark);
                    }
                }

                // Runs only after the whole tree has been read, so the processing type is derived
                // from the complete set of values; when an exception occurs it is skipped.
                result.DeduceProcType();
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "SettingsFromXML: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Writes each custom document property's name and value to the debug log. A null workbook,
        /// or one whose custom properties are not exposed as DocumentProperties, logs nothing.
        /// </summary>
        private void PrintCustomProperties(Microsoft.Office.Interop.Excel.Workbook doc)
        {
            if (doc == null)
                return;

            Microsoft.Office.Core.DocumentProperties VBprops = null;
            Microsoft.Office.Core.DocumentProperty VBProp = null;
            try
            {
                VBprops = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                if (VBprops != null)
                {
                    VBprops.ToString();

                    // The COM collection is 1-based, so the loop runs from 1 through Count
                    // inclusive.
                    for (int i = 1; i <= VBprops.Count; i++)
                    {
                        VBProp = VBprops[i];
                        WriteLog(LogLevel.DEBUG, "Property name: " + VBProp.Name + ", Property value: " + VBProp.Value.ToString());
                        // Each property is released inside the loop and the variable cleared, so
                        // the finally block only has to release one left over when an exception
                        // interrupts an iteration.
                        if (VBProp != null)
                            Marshal.ReleaseComObject(VBProp);

                        VBProp = null;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "PrintCustomProperties: " + e.Message);
            }
            finally
            {
                if (VBProp != null)
                    Marshal.ReleaseComObject(VBProp);
                if (VBprops != null)
                    Marshal.ReleaseComObject(VBprops);
            }
        }

        /// <summary>
        /// Treats a sheet as empty when its UsedRange is a single cell whose value converts to an
        /// empty string; Convert.ToString turns a null cell value into "", so an untouched cell
        /// counts as empty.
        /// </summary>
        private bool IsEmptyWorksheet1(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            bool result = false;
            Microsoft.Office.Interop.Excel.Range urange = null;
            Microsoft.Office.Interop.Excel.Range rng1 = null;
            Microsoft.Office.Interop.Excel.Range rng2 = null;
            Microsoft.Office.Interop.Excel.Range rng3 = null;

            double rangeCount = 0;

            // CountA takes the range first, followed by 29 optional arguments, each passed as
            // Type.Missing so COM treats them as omitted.
            rangeCount = ExcelApp.WorksheetFunction.CountA(worksheet.Cells,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                Type.Missing, Type.Missing, Type.Missing, Type.Missing
                );

            urange = worksheet.UsedRange;

            // Starting at 1 means a missing Columns or Rows collection does not by itself rule out
            // emptiness.
            int cols = 1, rows = 1;
            string cellValue = string.Empty;

            if (urange != null)
            {
                rng1 = urange.Columns;
                if (rng1 != null)
                    cols = rng1.Count;
                rng2 = urange.Rows;
                if (rng2 != null)
                    rows = rng2.Count;
                // Cells[1, 1] is relative to the used range, so this is its top-left cell, which
                // need not be A1.
                rng3 = urange.Cells[1, 1] as Microsoft.Office.Interop.Excel.Range;
                if (rng3 != null)
                    cellValue = Convert.ToString(rng3.Value);

                // Example: a used range of 3 rows by 1 column is not empty even if its first cell
                // is blank, and a 1 by 1 range holding 0 converts to "0" and is not empty either.
                if (rows == 1 && cols == 1 && cellValue == "")
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns false only when CountA finds at least one non-blank cell. Because the result
        /// starts as true, a failed COM call is logged and the sheet is reported as empty.
        /// </summary>
        private bool IsEmptyWorksheet2(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            bool result = true;

            Microsoft.Office.Interop.Excel.Range other = null;
            Microsoft.Office.Interop.Excel.WorksheetFunction worksheetFunction = null;

            try
            {

                other = worksheet.Cells;
                if (other != null)
                {
                    // The WorksheetFunction object is held in a variable so it can be released in
                    // finally along with the Cells range.
                    worksheetFunction = ExcelApp.WorksheetFunction;
                    if (worksheetFunction != null)
                    {
                        if (worksheetFunction.CountA(worksheet.Cells,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                Type.Missing, Type.Missing, Type.Missing, Type.Missing
                                ) > 0)
                            result = false;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "IsEmptyWorksheet2: " + e.Message);
            }
            finally
            {
                if (worksheetFunction != null)
                    Marshal.ReleaseComObject(worksheetFunction);
                if (other != null)
                    Marshal.ReleaseComObject(other);

            }
            return result;
        }

        /// <summary>
        /// Concatenates the text of each run that SplitTextIntoRuns produces from a raw header or
        /// footer string, then normalizes spaces. If splitting fails, the result is the empty
        /// string.
        /// </summary>
        private string GetRawText(string hfPart)
        {
            string result = String.Empty;
            List<XlRun> xlRuns;

            if (SplitTextIntoRuns(hfPart, out xlRuns) == true)
            {
                foreach (XlRun xlRun in xlRuns)
                {
                    // Only the run text is kept, so whatever else the runs carry is dropped and
                    // the result is the plain visible text.
                    result += xlRun.text;
                }
            }
            result = CleanupNordatoShit(result);
            return result;
        }

        private string CleanupNordatoShit(string headerFooterText)
        {
            // Nordato in-house solution use "0xc2, 0xa0" instead of " " for some
            // unknown reason. Convert these symbols to " " ...
            byte[] bytes = new byte[] { 0xC2, 0xA0 };
            // The decoded pair is replaced everywhere with an ordinary space, so template matching
            // and the space test in isSeparate see a plain space.
            string otherSpace = Encoding.UTF8.GetString(bytes);
            headerFooterText = headerFooterText.Replace(otherSpace, " ");
            return headerFooterText;
        }

        /// <summary>
        /// Builds the first worksheet's header text from its left, center and right sections, each
        /// followed by "\n", so three empty sections give "\n\n\n". Any exception is swallowed, and
        /// the text gathered up to that point is returned.
        /// </summary>
        private string GetFirstPageHeaderText(Microsoft.Office.Interop.Excel.Workbook book)
        {
            string result = string.Empty;
            Microsoft.Office.Interop.Excel.Sheets worksheets = null;
            Microsoft.Office.Interop.Excel.Worksheet worksheet = null;
            Microsoft.Office.Interop.Excel.PageSetup pageSetup = null;
            Microsoft.Office.Interop.Excel.Page page = null;
            Microsoft.Office.Interop.Excel.HeaderFooter hf = null;

            try
            {
                worksheets = book.Worksheets;
                if (worksheets != null)
                {
                    // Only the first sheet of the Worksheets collection, index 1, is inspected.
                    worksheet = (Microsoft.Office.Interop.Excel.Worksheet)worksheets[1];
                    if (worksheet != null)
                    {
                        pageSetup = worksheet.PageSetup;
                        // Emptiness is decided before the headers are read because an empty sheet
                        // takes the PageSetup header strings instead of the first-page header
                        // objects.
                        bool isEmptySheet = IsEmptyWorksheet2(worksheet);
                        if (pageSetup != null)
                        {
                            page = pageSetup.FirstPage;
                            // The first-page header objects are used only for a non-empty sheet
                            // that exposes FirstPage; otherwise the else branch reads the
                            // PageSetup LeftHeader, CenterHeader and RightHeader strings.
                            if (page != null && !isEmptySheet)
                            {
                                hf = page.LeftHeader;
                                if (hf != null)
                                {
                                    // The "\n" after each section lets isSeparate treat section
                                    // boundaries as whitespace, so a marking that fills a whole
                                    // section still counts as separate.
                                    result += GetRawText(hf.Text) + "\n";
                                    // Released and cleared at once because hf is reused for the
                                    // next section; the finally block then releases only an object
                                    // left behind by an exception.
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                                hf = page.CenterHeader;
                                if (hf != null)
                                {
                                    result += GetRawText(hf.Text) + "\n";
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                                hf = page.RightHeader;
                                if (hf != null)
                                {
                                    result += GetRawText(hf.Text) + "\n";
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                            }
                            else
                            {
                                // These PageSetup properties are raw strings and go through
                                // GetRawText just like the first-page section text.
                                result += GetRawText(pageSetup.LeftHeader) + "\n";
                                result += GetRawText(pageSetup.CenterHeader) + "\n";
                                result += GetRawText(pageSetup.RightHeader) + "\n";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Objects are released in reverse order of acquisition, from the header section
                // back to the Worksheets collection.
                if (hf != null)
                    Marshal.ReleaseComObject(hf);
                if (page != null)
                    Marshal.ReleaseComObject(page);
                if (pageSetup != null)
                    Marshal.ReleaseComObject(pageSetup);
                if (worksheet != null)
                    Marshal.ReleaseComObject(worksheet);
                if (worksheets != null)
                    Marshal.ReleaseComObject(worksheets);
            }

            return result;
        }

        /// <summary>
        /// Mirrors the header reader for the left, center and right footers. Here the sheet's
        /// emptiness is not checked, so FirstPage footers are used whenever FirstPage is available.
        /// </summary>
        private string GetFirstPageFooterText(Microsoft.Office.Interop.Excel.Workbook book)
        {
            string result = string.Empty;
            Microsoft.Office.Interop.Excel.Sheets worksheets = null;
            Microsoft.Office.Interop.Excel.Worksheet worksheet = null;
            Microsoft.Office.Interop.Excel.PageSetup pageSetup = null;
            Microsoft.Office.Interop.Excel.Page page = null;
            Microsoft.Office.Interop.Excel.HeaderFooter hf = null;

            try
            {
                worksheets = book.Worksheets;
                if (worksheets != null)
                {
                    worksheet = (Microsoft.Office.Interop.Excel.Worksheet)worksheets[1];
                    if (worksheet != null)
                    {
                        pageSetup = worksheet.PageSetup;
                        if (pageSetup != null)
                        {
                            page = pageSetup.FirstPage;
                            if (page != null)
                            {
                                hf = page.LeftFooter;
                                if (hf != null)
                                {
                                    result += GetRawText(hf.Text) + "\n";
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                                hf = page.CenterFooter;
                                if (hf != null)
                                {
                                    result += GetRawText(hf.Text) + "\n";
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                                hf = page.RightFooter;
                                if (hf != null)
                                {
                                    result += GetRawText(hf.Text) + "\n";
                                    Marshal.ReleaseComObject(hf);
                                    hf = null;
                                }
                            }
                            else
                            {
                                result += GetRawText(pageSetup.LeftFooter) + "\n";
                                result += GetRawText(pageSetup.CenterFooter) + "\n";
                                result += GetRawText(pageSetup.RightFooter) + "\n";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (hf != null)
                    Marshal.ReleaseComObject(hf);
                if (page != null)
                    Marshal.ReleaseComObject(page);
                if (pageSetup != null)
                    Marshal.ReleaseComObject(pageSetup);
                if (worksheet != null)
                    Marshal.ReleaseComObject(worksheet);
                if (worksheets != null)
                    Marshal.ReleaseComObject(worksheets);
            }

            return result;
        }

        /// <summary>
        /// Decides whether a workbook is mislabeled, and when it returns true sets mislabelReason
        /// to a short explanation. Along the way it sets labelTextToShow to the main value's
        /// display text, appends "name:value" entries to labels, and sets dependentLabelTextToShow
        /// to the semicolon-joined display texts of the dependent values.
        /// </summary>
        private bool IsMislabeledNordato(Microsoft.Office.Interop.Excel.Workbook doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string mislabelReason)
        {
            // The lock keeps every read of mClassificationCfg in this check tied to one
            // configuration, as long as code that changes it takes the same lock.
            lock (mSettingsLock)
            {
                string classificationLabelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

                // GetCustomProperty results are tested with Length, so a missing property is
                // expected to come back as an empty string; a missing property and an empty one
                // produce the same reason.
                if (classificationLabelValue.Length == 0)
                {
                    mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
                    return true;
                }

                // FindValue gives the position of the property value among the configured main
                // values, or -1. That index is reused below for the display text, the mapping and
                // the template substitution.
                int index = FindValue(classificationLabelValue, mClassificationCfg.mainLabelValues);

                if (index == -1)
                {
                    mislabelReason = "Unrecognized Classification Label Value";
                    return true;
                }

                // Set before any later check, so the caller receives the display text even when a
                // later step reports a mislabel.
                labelTextToShow = mClassificationCfg.mainLabelValues[index].text;
                // Entries are added to labels as they are confirmed, so on an early true return
                // the list keeps whatever was added before the failure.
                labels.Add(mClassificationCfg.mainLabelName + ":" + classificationLabelValue);

                string dependentLabelName = string.Empty;
                // The first mapping entry's first field names the dependent property. An empty
                // mapping means no dependent label is required, and the dependent checks are
                // skipped.
                List<DependentValue> mapping = mClassificationCfg.mainLabelValues[index].mapping;
                if (mapping.Count > 0)
                {
                    dependentLabelName = mapping[0].first;
                }
                string[] dependentLabelValues = new string[] { };
                List<string> dependentTextValues = new List<string>();

                if (dependentLabelName.Length > 0)
                {
                    string dependentMarkingValue = GetCustomProperty(doc, dependentLabelName);

                    if (dependentMarkingValue.Length <= 0)
                    {
                        mislabelReason = "Dependent Label Name or Value is missing from Custom Properties";
                        return true;
                    }

                    // The property holds semicolon-separated values. StringSplitOptions.None keeps
                    // empty items, so "A;;B" yields three values and the empty one must itself
                    // match a mapping entry.
                    dependentLabelValues = dependentMarkingValue.Split(new string[] { ";" }, StringSplitOptions.None);

                    // There may be no more values than mapping entries. Example: a two-entry
                    // mapping accepts "A;B" but rejects "A;B;C" before any value is compared.
                    if (dependentLabelValues.Length > mapping.Count)
                    {
                        mislabelReason = "Wrong Dependent Label Values in Custom Properties";
                        return true;
                    }

                    bool checkDependentLabelValues = true;
                    // Each value must equal the second field of some mapping entry. The loop does
                    // not stop at the first miss, so labels receives entries for all matching
                    // values even when the check fails; duplicates such as "A;A" pass if the count
                    // allows.
                    foreach (string dependentValueItem in dependentLabelValues)
                    {
                        bool second = false;
                        foreach (DependentValue value in mapping)
                        {
                            if (dependentValueItem == value.second)
                            {
                                second = true;
                                labels.Add(dependentLabelName + ":" + dependentValueItem);
                                break;
                            }
                        }

                        if (second == false)
                        {
                            checkDependentLabelValues = false;
                        }
                    }

                    if (checkDependentLabelValues == false)
                    {
                        mislabelReason = "Wrong Dependent Label Values in Custom Properties";
                        return true;
                    }

                    bool hasValueMatchingError = false;
                    bool gotNothing = true;
                    // Display texts for the dependent values are taken from the additional label
                    // whose name equals the dependent property name; only the first such label is
                    // used.
                    foreach (ClassificationLabel label in mClassificationCfg.additionalLabels)
                    {
                        if (dependentLabelName == label.name)
                        {
                            foreach (string dependentValueItem in dependentLabelValues)
                            {
                                bool found = false;
                                foreach (ClassificationValue value in label.values)
                                {
                                    if (value.name == dependentValueItem)
                                    {
                                        dependentTextValues.Add(value.text);
                                        found = true;
                                        break;
                                    }
                                }

                                // A single value with no entry in that label stops the lookup,
                                // leaving dependentTextValues only partly filled.
                                if (found == false)
                                {
                                    hasValueMatchingError = true;
                                    break;
                                }
                            }

                            gotNothing = false;
                            break;
                        }
                    }

                    // If no additional label has that name, or a value has no display text, the
                    // check ends here with false and no reason. The header and footer are not
                    // compared, and dependentLabelTextToShow is not set.
                    if (gotNothing || hasValueMatchingError)
                    {
                        return false;
                    }
                }

                string dependentLabelTextFromPropertyToShow = string.Empty;

                if (dependentLabelName.Length > 0)
                {
                    // Joins the display texts with ";" and no trailing separator. Example: texts
                    // "T1" and "T2" give "T1;T2", and a single text gives just that text.
                    for (int i = 0, len = dependentTextValues.Count; i < len; i++)
                    {
                        dependentLabelTextFromPropertyToShow += dependentTextValues[i];
                        if (i != len - 1)
                            dependentLabelTextFromPropertyToShow += ";";
                    }
                }

                dependentLabelTextToShow = dependentLabelTextFromPropertyToShow;

                if (mClassificationCfg.compareHeader)
                {
                    string headerText = GetFirstPageHeaderText(doc);

                    // The header template may list alternatives separated by "%%OR%%". They are
                    // tried in order, and the first one that matches as a separate word ends the
                    // search.
                    string[] headerTemplates = mClassificationCfg.headerTemplate.Split(new string[] { "%%OR%%" }, StringSplitOptions.None);
                    bool found = false;
                    foreach (string headerTemplate in headerTemplates)
                    {

                        // The placeholders are filled with the main value's display text and the
                        // joined dependent text. Example: the template "%%CLASSIFICATION_LABEL%%
                        // %%CLASSIFICATION_DEPENDENT_LABEL%%" with texts "L" and "T1;T2" becomes
                        // "L T1;T2".
                        string headerTemplateForThisProperty = headerTemplate.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[index].text);
                        headerTemplateForThisProperty = headerTemplateForThisProperty.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextFromPropertyToShow);
                        // So, we need to find this string and delete it (in this order):
                        int offset = 0;
                        // Scans for an occurrence of the expanded template bounded by whitespace
                        // or the ends of the text. Example: for header "XL L\n" and expanded
                        // template "L", the hit at offset 1 is rejected because 'X' precedes it;
                        // the search resumes at 2 and accepts offset 3, leaving "XL \n" after
                        // removal.
                        while (offset != -1)
                        {
                            offset = headerText.IndexOf(headerTemplateForThisProperty, offset);
                            if (offset != -1)
                            {
                                // After a rejected match the search resumes at end, skipping the
                                // rejected text. With an empty template end equals offset, so the
                                // search steps forward one character and stops at the end of the
                                // text rather than repeating the same position.
                                int end = (offset + headerTemplateForThisProperty.Length);
                                if (isSeparate(headerText, offset, end))
                                {
                                    found = true;

                                    // Only the matched occurrence is removed, so the remaining
                                    // text can be checked for further markings.
                                    headerText = headerText.Remove(offset, headerTemplateForThisProperty.Length);
                                    break;
                                }
                                else
                                    offset = (end > offset) ? end : (offset < headerText.Length ? offset + 1 : -1);
                            }
                        }
                        if (found)
                            break;
                    }

                    if (!found)
                    {
                        mislabelReason = "No Classification in the Header";
                        return true;
                    }

                    // With disallowMultipleInHeader set, any leftover text that mentions a
                    // configured label name, value name or display text counts as a second
                    // marking. Continuing the example above, "XL \n" still contains "L", so the
                    // header is rejected.
                    if (mClassificationCfg.disallowMultipleInHeader &&
                        headerText.Length > 0 &&
                        multipleDifferentMarkings(headerText))
                    {
                        mislabelReason = "Multiple classifications in the Header are disallowed";
                        return true;
                    }
                }

                // The footer check mirrors the header check, using footerTemplate and the footer
                // text.
                if (mClassificationCfg.compareFooter)
                {
                    string footerText = GetFirstPageFooterText(doc);

                    string[] footerTemplates = mClassificationCfg.footerTemplate.Split(new string[] { "%%OR%%" }, StringSplitOptions.None);
                    bool found = false;
                    foreach (string footerTemplate in footerTemplates)
                    {

                        string footerTemplateForThisProperty = footerTemplate.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[index].text);
                        footerTemplateForThisProperty = footerTemplateForThisProperty.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextFromPropertyToShow);
                        // So, we need to find this string and delete it (in this order):
                        int offset = 0;
                        while (offset != -1)
                        {
                            offset = footerText.IndexOf(footerTemplateForThisProperty, offset);
                            if (offset != -1)
                            {
                                int end = (offset + footerTemplateForThisProperty.Length);
                                if (isSeparate(footerText, offset, end))
                                {
                                    found = true;

                                    footerText = footerText.Remove(offset, footerTemplateForThisProperty.Length);
                                    break;
                                }
                                else
                                    offset = (end > offset) ? end : (offset < footerText.Length ? offset + 1 : -1);
                            }
                        }
                        if (found)
                            break;
                    }

                    if (!found)
                    {
                        mislabelReason = "No Classification in the Footer";
                        return true;
                    }

                    // The footer's multiple-marking test is governed by the same
                    // disallowMultipleInHeader flag as the header's.
                    if (mClassificationCfg.disallowMultipleInHeader &&
                        footerText.Length > 0 &&
                        multipleDifferentMarkings(footerText))
                    {
                        mislabelReason = "Multiple classifications in the Footer are disallowed";
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Returns true if the text contains, as a case-sensitive substring, any of these: the main
        /// label name, a main value's name or display text, an additional label name, or one of
        /// that label's value names or texts. No word boundaries are checked here, unlike in
        /// isSeparate.
        /// </summary>
        private bool multipleDifferentMarkings(string text)
        {
            if (text.IndexOf(mClassificationCfg.mainLabelName) != -1)
            {
                return true;
            }
            foreach (ClassificationValue value in mClassificationCfg.mainLabelValues)
            {
                if (((text.IndexOf(value.name) != -1) || (text.IndexOf(value.text) != -1)))
                {
                    return true;
                }
            }
            foreach (ClassificationLabel label in mClassificationCfg.additionalLabels)
            {
                if (text.IndexOf(label.name) != -1)
                {
                    return true;
                }
                foreach (ClassificationValue value in label.values)
                {
                    if (((text.IndexOf(value.name) != -1) || (text.IndexOf(value.text) != -1)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The match runs from begin up to but not including end. It is separate when the character
        /// before begin and the character at end are each a space, vertical tab, carriage return,
        /// newline or tab, or lie outside the text.
        /// </summary>
        private bool isSeparate(string text, int begin, int end)
        {
            // At begin 0 there is no preceding character, so the start of the text counts as a
            // boundary; likewise, end equal to the length counts as the end boundary.
            if (begin > 0)
            {
                char ch = text[begin - 1];
                if ((ch != ' ' && ch != '\x000B' && ch != '\r' && ch != '\n' && ch != '\t'))
                {
                    return false;
                }
            }

            if (end < text.Length)
            {
                char ch = text[end];
                if ((ch != ' ' && ch != '\x000B' && ch != '\r' && ch != '\n' && ch != '\t'))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the same checks as IsMislabeledNordato without reporting any reason or labels. It
        /// accepts only a single header template and a single footer template, with no "%%OR%%"
        /// alternatives.
        /// </summary>
        private bool IsMislabeledOld(Microsoft.Office.Interop.Excel.Workbook doc)
        {
            // Held for the same reason as in the reason-reporting check, so all reads of
            // mClassificationCfg see one configuration.
            lock (mSettingsLock)
            {
                string classificationLabelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

                if (classificationLabelValue.Length == 0)
                {
                    return true;
                }

                int index = FindValue(classificationLabelValue, mClassificationCfg.mainLabelValues);

                if (index == -1)
                {
                    return true;
                }

                string dependentLabelName = string.Empty;
                List<DependentValue> mapping = mClassificationCfg.mainLabelValues[index].mapping;
                if (mapping.Count > 0)
                {
                    dependentLabelName = mapping[0].first;
                }
                string[] dependentLabelValues = new string[] { };
                List<string> dependentTextValues = new List<string>();

                if (dependentLabelName.Length > 0)
                {
                    string dependentMarkingValue = GetCustomProperty(doc, dependentLabelName);

                    if (dependentMarkingValue.Length <= 0)
                    {
                        return true;
                    }

                    dependentLabelValues = dependentMarkingValue.Split(new string[] { ";" }, StringSplitOptions.None);

                    if (dependentLabelValues.Length > mapping.Count)
                    {
                        return true;
                    }

                    bool checkDependentLabelValues = true;
                    // This loop stops at the first unmatched value, since no labels are being
                    // collected.
                    foreach (string dependentValueItem in dependentLabelValues)
                    {
                        bool second = false;
                        foreach (DependentValue value in mapping)
                        {
                            if (dependentValueItem == value.second)
                            {
                                second = true;
                                break;
                            }
                        }

                        if (second == false)
                        {
                            checkDependentLabelValues = false;
                            break;
                        }
                    }

                    if (checkDependentLabelValues == false)
                    {
                        return true;
                    }

                    // When a dependent label is present and neither header nor footer comparison
                    // is enabled, the workbook passes here, before any display texts are looked
                    // up. Without a dependent label the result is the same, because both compare
                    // blocks below are skipped.
                    if ((mClassificationCfg.compareHeader == false) && (mClassificationCfg.compareFooter == false))
                    {
                        return false;
                    }

                    bool hasValueMatchingError = false;
                    bool gotNothing = true;
                    foreach (ClassificationLabel label in mClassificationCfg.additionalLabels)
                    {
                        if (dependentLabelName == label.name)
                        {
                            foreach (string dependentValueItem in dependentLabelValues)
                            {
                                bool found = false;
                                foreach (ClassificationValue value in label.values)
                                {
                                    if (value.name == dependentValueItem)
                                    {
                                        dependentTextValues.Add(value.text);
                                        found = true;
                                        break;
                                    }
                                }

                                if (found == false)
                                {
                                    hasValueMatchingError = true;
                                    break;
                                }
                            }

                            gotNothing = false;
                            break;
                        }
                    }

                    // An unknown dependent label name or an unmatched display text ends the check
                    // with false, as in the reporting version.
                    if (gotNothing || hasValueMatchingError)
                    {
                        return false;
                    }
                }

                string dependentLabelTextFromPropertyToShow = string.Empty;

                if (dependentLabelName.Length > 0)
                {
                    for (int i = 0, len = dependentTextValues.Count; i < len; i++)
                    {
                        dependentLabelTextFromPropertyToShow += dependentTextValues[i];
                        if (i != len - 1)
                            dependentLabelTextFromPropertyToShow += ";";
                    }
                }

                if (mClassificationCfg.compareHeader)
                {
                    string headerText = GetFirstPageHeaderText(doc);
                    // The whole template is expanded as a single string. "%%OR%%" has no special
                    // meaning here, so it would have to appear literally in the header to match.
                    string headerTemplateForThisProperty = mClassificationCfg.headerTemplate;
                    headerTemplateForThisProperty = headerTemplateForThisProperty.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[index].text);
                    headerTemplateForThisProperty = headerTemplateForThisProperty.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextFromPropertyToShow);
                    // So, we need to find this string and delete it (in this order):
                    int offset = 0;
                    bool found = false;
                    // Uses the same whitespace-bounded search and removal as the reporting
                    // version, applied to one template.
                    while (offset != -1)
                    {
                        offset = headerText.IndexOf(headerTemplateForThisProperty, offset);
                        if (offset != -1)
                        {
                            int end = (offset + headerTemplateForThisProperty.Length);
                            if (isSeparate(headerText, offset, end))
                            {
                                found = true;

                                headerText = headerText.Remove(offset, headerTemplateForThisProperty.Length);
                                break;
                            }
                            else
                                offset = (end > offset) ? end : (offset < headerText.Length ? offset + 1 : -1);
                        }
                    }
                    if (!found)
                    {
                        return true;
                    }

                    if (mClassificationCfg.disallowMultipleInHeader &&
                        headerText.Length > 0 &&
                        multipleDifferentMarkings(headerText))
                    {
                        return true;
                    }
                }

                if (mClassificationCfg.compareFooter)
                {
                    string footerText = GetFirstPageFooterText(doc);
                    string footerTemplateForThisProperty = mClassificationCfg.footerTemplate;
                    footerTemplateForThisProperty = footerTemplateForThisProperty.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[index].text);
                    footerTemplateForThisProperty = footerTemplateForThisProperty.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelTextFromPropertyToShow);
                    // So, we need to find this string and delete it (in this order):
                    int offset = 0;
                    bool found = false;
                    while (offset != -1)
                    {
                        offset = footerText.IndexOf(footerTemplateForThisProperty, offset);
                        if (offset != -1)
                        {
                            int end = (offset + footerTemplateForThisProperty.Length);
                            if (isSeparate(footerText, offset, end))
                            {
                                found = true;

                                footerText = footerText.Remove(offset, footerTemplateForThisProperty.Length);
                                break;
                            }
                            else
                                offset = (end > offset) ? end : (offset < footerText.Length ? offset + 1 : -1);
                        }
                    }
                    if (!found)
                    {
                        return true;
                    }

                    // As in the reporting version, the footer's multiple-marking test uses the
                    // header flag.
                    if (mClassificationCfg.disallowMultipleInHeader &&
                        footerText.Length > 0 &&
                        multipleDifferentMarkings(footerText))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first custom property that carries a classification, trying the main label
        /// first and then each additional label in configuration order. The first non-empty value
        /// sets both outputs; if none is found, both stay empty.
        /// </summary>
        private void FindLabelInCustomProperties(Microsoft.Office.Interop.Excel.Workbook doc, out string labelName, out string labelValue)
        {
            labelName = string.Empty;
            labelValue = string.Empty;

            lock (mSettingsLock)
            {
                labelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

                if (labelValue.Length > 0)
                {
                    labelName = mClassificationCfg.mainLabelName;
                    return;
                }

                // Additional labels are consulted only when the main label property is empty, so a
                // workbook carrying both reports the main one.
                foreach (ClassificationLabel label in mClassificationCfg.additionalLabels)
                {
                    labelValue = GetCustomProperty(doc, label.name);

                    if (labelValue.Length > 0)
                    {
                        labelName = label.name;
                        return;
                    }
                }
            }
        }
    }
}

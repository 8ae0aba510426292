/*
 * Builds classification rules and per-document settings from XML, and decides whether an open
 * PowerPoint presentation carries a valid classification before an operation on it may continue.
 * CheckNordatoFeatures first compares the label cached for the presentation
 * (mClassifiedDocsNordato, guarded by mClassifiedDocsLock) with the current custom property,
 * blocking the change or asking for a justification. It then optionally asks IsMislabeled for a
 * verdict. IsMislabeledNordato and IsMislabeledOld validate the main and dependent labels against
 * mClassificationCfg while holding mSettingsLock. They then collect header and footer text through
 * ProcessPresentationStuff and ProcessSlide and match it against templates with isSeparate and
 * multipleDifferentMarkings. Every COM object obtained here is released explicitly with
 * Marshal.ReleaseComObject.
 */
using AddinExpress.MSO;
using AddinExpress.PP;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Reflection;
using System.Threading;
using System.Net.Http;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace CalroZa
{
    /// <summary>
    ///   Add-in Express Add-in Module
    /// </summary>
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        #region private members
        /// <summary>
        /// A single static client shared by every instance of the module. Any request made through
        /// it is abandoned after five minutes.
        /// </summary>
        private readonly static HttpClient mHttpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };
        #endregion

        /// <summary>
        /// Holds a classification value from configuration together with the value and date strings
        /// read from custom properties.
        /// </summary>
        internal class MSIPLabel
        {
            public ClassificationValue valueFromConfig;
            public string valueFromCustomProps;
            public string setDate;

            /// <summary>
            /// Starts with no configured value and empty strings rather than nulls, so string
            /// fields can be read or concatenated without null checks.
            /// </summary>
            public MSIPLabel()
            {
                valueFromConfig = null;
                valueFromCustomProps = String.Empty;
                setDate = String.Empty;
            }
        }

        #region local functions

        /// <summary>
        /// Turns the classification configuration XML into a ClassificationConfig. Each known child
        /// element of the ClassificationCfg root sets one member; unknown elements are ignored. If
        /// parsing fails, the error is logged and the object is returned with whatever was filled
        /// in before the failure. Missing or bad XML therefore yields a default config rather than
        /// an exception.
        /// </summary>
        private ClassificationConfig ClassificationCfgFromXML(string classificationCfgXml)
        {
            ClassificationConfig classificationCfg = new ClassificationConfig();

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.LoadXml(classificationCfgXml);
                // SelectSingleNode returns null when there is no ClassificationCfg root. The
                // following ChildNodes access then throws, and the catch below turns that into a
                // logged default config.
                var cfgNodechilds = xmldoc.SelectSingleNode("ClassificationCfg").ChildNodes;
                foreach (XmlNode node in cfgNodechilds)
                {
                    // The five Compare/Disallow flags are set by the mere presence of the element;
                    // its content is never read. For example, <CompareHeader>false</CompareHeader>
                    // still turns header comparison on.
                    if (node.Name == "CompareFlot")
                    {
                        classificationCfg.compareFlot = true;
                    }
                    else if (node.Name == "CompareHeader")
                    {
                        classificationCfg.compareHeader = true;
                    }
                    else if (node.Name == "CompareFooter")
                    {
                        classificationCfg.compareFooter = true;
                    }
                    else if (node.Name == "DisallowLower")
                    {
                        classificationCfg.disallowLower = true;
                    }
                    else if (node.Name == "DisallowMultipleInHeader")
                    {
                        classificationCfg.disallowMultipleInHeader = true;
                    }
                    else if (node.Name == "HeaderTemplate")
                    {
                        // Template, header and label-name elements overwrite on repeat, so the
                        // last occurrence wins. Repeated value elements, by contrast, append to
                        // mainLabelValues in document order, which later determines the index
                        // returned by FindValue.
                        classificationCfg.headerTemplate = node.InnerText;
                    }
                    else if (node.Name == "FooterTemplate")
                    {
                        classificationCfg.footerTemplate = node.InnerText;
                    }
                    else if (node.Name == "LabelName")
                    {
                        classificationCfg.mainLabelName = node.InnerText;
                    }
                    else if (node.Name == "value")
                    {
                        ClassificationValue classificationValue = ClassificationValueFromXml(node);
                        classificationCfg.mainLabelValues.Add(classificationValue);
                    }
                    else if (node.Name == "AddLabels")
                    {
                        // Each AddLabels/Label element becomes one ClassificationLabel with a Name
                        // and a Values list. Children other than Label, Name and Values are
                        // skipped.
                        foreach (XmlNode addLabelsNode in node.ChildNodes)
                        {
                            if (addLabelsNode.Name == "Label")
                            {
                                ClassificationLabel addClassificationLabel = new ClassificationLabel();
                                foreach (XmlNode labelNode in addLabelsNode.ChildNodes)
                                {
                                    if (labelNode.Name == "Name")
                                    {
                                        addClassificationLabel.name = labelNode.InnerText;
                                    }
                                    else if (labelNode.Name == "Values")
                                    {
                                        foreach (XmlNode valuesNode in labelNode.ChildNodes)
                                        {
                                            if (valuesNode.Name == "value")
                                            {
                                                ClassificationValue classificationValue = ClassificationValueFromXml(valuesNode);
                                                addClassificationLabel.values.Add(classificationValue);
                                            }
                                        }
                                    }
                                }
                                // The label is added even when it had no Name or no values, so
                                // additionalLabels can contain entries with an empty or unset
                                // name.
                                classificationCfg.additionalLabels.Add(addClassificationLabel);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ClassificationCfgFromXML: " + ex.Message);
            }

            return classificationCfg;
        }
        
        /// <summary>
        /// Reads one value element: name, text, color, id, and a mapping list of first/second
        /// pairs. The mapping pairs link a main label value to allowed values of a dependent label.
        /// Unknown children are ignored, and absent ones leave the constructor defaults in place.
        /// </summary>
        private ClassificationValue ClassificationValueFromXml(XmlNode valuesNode)
        {
            ClassificationValue classificationValue = new ClassificationValue();
            foreach (XmlNode valueNode in valuesNode.ChildNodes)
            {
                if (valueNode.Name == "name")
                {
                    classificationValue.name = valueNode.InnerText;
                }
                else if (valueNode.Name == "text")
                {
                    classificationValue.text = valueNode.InnerText;
                }
                else if (valueNode.Name == "color")
                {
                    string colorStrFromXml = valueNode.InnerText;
                    colorStrFromXml = colorStrFromXml.ToUpper();

                    int argb;
                    // The string is parsed as a hex integer in AARRGGBB order, so the top byte
                    // becomes alpha. For example, "FF00FF00" gives opaque green, while a six-digit
                    // value such as "00FF00" parses with alpha 0. Text that is not hex leaves the
                    // colors untouched and is only logged.
                    bool correctHex = int.TryParse(colorStrFromXml, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb);
                    if (correctHex)
                    {
                        classificationValue.colors.ARGB = Color.FromArgb(argb);
                        classificationValue.colors.WDColor = ColorHexStrToInt(colorStrFromXml);
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, "ERROR: ClassificationValueFromXml: incorrect hex color '" + colorStrFromXml + "', using default color");
                    }
                }
                else if (valueNode.Name == "id")
                {
                    classificationValue.id = valueNode.InnerText;
                }
                else if (valueNode.Name == "mapping")
                {
                    // Each elem child yields one DependentValue, added even if first or second is
                    // missing. IsMislabeledNordato and IsMislabeledOld take the dependent label
                    // name only from the first pair's first field.
                    foreach (XmlNode depsNode in valueNode.ChildNodes)
                    {
                        if (depsNode.Name == "elem")
                        {
                            DependentValue dependentValue = new DependentValue();
                            foreach (XmlNode depNode in depsNode.ChildNodes)
                            {
                                if (depNode.Name == "first")
                                {
                                    dependentValue.first = depNode.InnerText;
                                }
                                else if (depNode.Name == "second")
                                {
                                    dependentValue.second = depNode.InnerText;
                                }
                            }
                            classificationValue.mapping.Add(dependentValue);
                        }
                    }
                }
            }

            return classificationValue;
        }

        // build information based on the custom XML part 
        private Settings SettingsFromXML(string xmlSettings)
        {
            // The root element name comes from mAttributeInternal. Known children fill scalar
            // settings, while hdr, ftr and wm are delegated to their own parsers, which fill the
            // nested objects in place.
            Settings settings = new Settings();

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.LoadXml(xmlSettings);
                var xci = xmldoc.SelectSingleNode(mAttributeInternal).ChildNodes;
                foreach (XmlNode node in xci)
                {
                    if (node.Name == "attrValue")
                    {
                        settings.propValue = node.InnerText;
                    }
                    else if (node.Name == "timestamp")
                    {
                        settings.timestamp = node.InnerText;
                    }
                    else if (node.Name == "customPropName")
                    {
                        settings.customPropName = node.InnerText;
                    }
                    else if (node.Name == "userName")
                    {
                        settings.userName = node.InnerText;
                    }
                    else if (node.Name == "computerName")
                    {
                        settings.computerName = node.InnerText;
                    }
                    else
                    {
                        if (node.Name == "hdr")
                        {
                            HeaderFooterSettingsFromXML(node.ChildNodes, settings.header);
                        }
                        else if (node.Name == "ftr")
                        {
                            HeaderFooterSettingsFromXML(node.ChildNodes, settings.footer);
                        }
                        else if (node.Name == "wm")
                        {
                            WatermarkSettingsFromXML(node.ChildNodes, settings.watermark);
                        }
                    }
                }

                // Runs only after every child has been read, because the processing type is
                // deduced from the fully populated settings. If parsing throws, the catch below
                // skips this call and the partially filled settings are returned.
                settings.DeduceProcType();
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SettingsFromXML: " + ex.Message);
            }

            return settings;
        }

        /// <summary>
        /// Writes every custom document property of the presentation to the log as name/value
        /// pairs. It does nothing for a null document.
        /// </summary>
        private void PrintCustomProperties(Presentation doc)
        {
            if (doc == null)
            {
                return;
            }

            Microsoft.Office.Core.DocumentProperties properties = null;
            Microsoft.Office.Core.DocumentProperty property = null;
            try
            {
                properties = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                if (properties != null)
                {
                    properties.ToString();
                    // COM collections are 1-based, so the loop runs from 1 through Count. Each
                    // property is released and nulled inside the loop so that the finally block
                    // only releases one still held when an exception interrupted the iteration.
                    for (int i = 1; i <= properties.Count; i++)
                    {
                        property = properties[i];
                        WriteLog(LogLevel.INFO, "Property name: " + property.Name + ", Property value: " + property.Value.ToString());
                        if (property != null)
                        {
                            Marshal.ReleaseComObject(property);
                        }
                        property = null;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "PrintCustomProperties: " + ex.Message);
            }
            finally
            {
                if (property != null)
                {
                    Marshal.ReleaseComObject(property);
                }
                if (properties != null)
                {
                    Marshal.ReleaseComObject(properties);
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of the character sequence described above with a plain space.
        /// This lets template text typed with ordinary spaces match the shape text. Text without
        /// the sequence comes back unchanged.
        /// </summary>
        private string CleanupNordatoShit(string headerFooterText)
        {
            // According to https://xkcd.com/927/
            // remove non-breaking spaces as Nordato just replaces a space with a space
            // ("no-break space" or "NBSP", its HTML code "&nbsp;" or "U+00A0")
            byte[] nonBreakingSpaceBytes = new byte[] { 0xC2, 0xA0 };
            // The byte sequence is decoded as UTF-8 into a string so that string.Replace can
            // search for it.
            String nonBreakingSpace = Encoding.UTF8.GetString(nonBreakingSpaceBytes);
            headerFooterText = headerFooterText.Replace(nonBreakingSpace, " ");

            return headerFooterText;
        }

        /// <summary>
        /// Scans every shape in the collection and appends the text of shapes whose names start
        /// with hl, hc or hr to headerText, and fl, fc or fr to footerText. Both strings are passed
        /// by ref so that ProcessPresentationStuff can accumulate text over several slides and
        /// masters.
        /// </summary>
        private void ProcessSlide(Shapes shapes, ref string headerText, ref string footerText)
        {
            if (shapes == null)
            {
                return;
            }

            for (int j = 1; j <= shapes.Count; j++)
            {
                Shape shape = null;
                TextFrame textFrame = null;
                TextRange textRange = null;
                // Each shape is handled in its own try block, so a COM error on one shape is
                // logged and the loop moves on to the next.
                try
                {
                    shape = shapes[j];
                    string shapeName = shape.Name;
                    textFrame = shape.TextFrame;
                    // Only the name prefix decides the category. A shape named "hcLogo" counts as
                    // a header, and shapes with any other prefix contribute nothing.
                    if (shape.Name.StartsWith("hl") || shape.Name.StartsWith("hc") || shape.Name.StartsWith("hr"))
                    {
                        // Header
                        if (textFrame.HasText == MsoTriState.msoTrue)
                        {
                            textRange = textFrame.TextRange;
                            // The trailing carriage return gives each piece a boundary character
                            // that isSeparate accepts. For example, two headers "A" and "B" become
                            // "A\rB\r", so a template can match "A" without touching "B".
                            headerText += CleanupNordatoShit(textRange.Text) + "\r"; // separate header text from different headers with \r; since Nordato does have header(s) on each slide, we can just do +=
                        }
                    }
                    else if (shape.Name.StartsWith("fl") || shape.Name.StartsWith("fc") || shape.Name.StartsWith("fr"))
                    {
                        // Footer
                        if (textFrame.HasText == MsoTriState.msoTrue)
                        {
                            textRange = textFrame.TextRange;
                            footerText += CleanupNordatoShit(textRange.Text) + "\r"; // separate footer text from different footers with \r; since Nordato does have footer(s) on each slide, we can just do +=
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "ProcessSlide: " + ex.Message);
                }
                finally
                {
                    // Releases in reverse order of acquisition: range, then frame, then shape. The
                    // finally runs whether or not the shape had text or threw.
                    if (textRange != null)
                    {
                        Marshal.ReleaseComObject(textRange);
                    }
                    if (textFrame != null)
                    {
                        Marshal.ReleaseComObject(textFrame);
                    }
                    if (shape != null)
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }
        }

        /// <summary>
        /// Get text from headers ('hl', 'hc', 'hr' shapes) and footers ('fl', 'fc', 'fr' shapes),
        /// templates doesn't contain Classification Labels and string is being cleaned up if required
        /// from mislabeled Nordato shit (see comment in function CleanupNordatoShit)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="headerText"></param>
        /// <param name="footerText"></param>
        private void ProcessPresentationStuff(Presentation doc, out string headerText, out string footerText)
        {
            headerText = String.Empty;
            footerText = String.Empty;
            Slides slides = null;
            Slide slide = null;
            Master slideMaster = null;
            Master handoutMaster = null;
            Master notesMaster = null;
            Shapes shapes = null;
            try
            {
                slides = doc.Slides;
                // An empty presentation has no slides[1]. The Count check skips slide reading in
                // that case and leaves only the masters to contribute.
                if (slides != null && slides.Count > 0)
                {
                    slide = slides[1];
                    shapes = slide.Shapes;
                    ProcessSlide(shapes, ref headerText, ref footerText);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessPresentationStuff-Slide: " + ex.Message);
            }
            finally
            {
                // shapes is set to null after release because the same variable is reused by the
                // next three blocks. Without that, a later finally could release an already
                // released wrapper when the next read failed before reassigning it.
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                    shapes = null;
                }
                if (slide != null)
                {
                    Marshal.ReleaseComObject(slide);
                }
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
            }

            try
            {

                slideMaster = doc.SlideMaster;
                if (slideMaster != null)
                {
                    shapes = slideMaster.Shapes;
                    ProcessSlide(shapes, ref headerText, ref footerText);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessPresentationStuff-SlideMaster: " + ex.Message);
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                    shapes = null;
                }
                if (slideMaster != null)
                {
                    Marshal.ReleaseComObject(slideMaster);
                }
            }


            try
            {
                notesMaster = doc.NotesMaster;
                if (notesMaster != null)
                {
                    shapes = notesMaster.Shapes;
                    ProcessSlide(shapes, ref headerText, ref footerText);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessPresentationStuff-NotesMaster: " + ex.Message);
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                    shapes = null;
                }
                if (notesMaster != null)
                {
                    Marshal.ReleaseComObject(notesMaster);
                }
            }

            try
            {
                handoutMaster = doc.HandoutMaster;
                if (handoutMaster != null)
                {
                    shapes = handoutMaster.Shapes;
                    ProcessSlide(shapes, ref headerText, ref footerText);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ProcessPresentationStuff-HandoutMaster: " + ex.Message);
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                    shapes = null;
                }
                if (handoutMaster != null)
                {
                    Marshal.ReleaseComObject(handoutMaster);
                }
            }

        }

        // Nordato & ELVEDOR
        private bool IsMislabeledNordato(Presentation doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string mislabelReason)
        {
            // The whole check runs under mSettingsLock, so every read of mClassificationCfg sees
            // one consistent configuration, provided code replacing it takes the same lock.
            lock (mSettingsLock)
            {
                // Check if it has Nordato' labels in custom properties
                // The main Classification Label should be present always
                string labelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

                // GetCustomProperty's result is treated as missing when empty, so an absent
                // property and a property with an empty value are both reported the same way.
                if (labelValue.Length == 0)
                {
                    mislabelReason = "Classification Label Name or Value is missing from Custom Properties";
                    return true; // Doesn't contain main label
                }


                // Is it one of the mLabelsValues?
                int idx = FindValue(labelValue, mClassificationCfg.mainLabelValues);
                // FindValue gives the position in mainLabelValues, and -1 when the value is not
                // configured. The index is reused below for the display text, the mappings and the
                // template substitution.
                if (idx == -1)
                {
                    mislabelReason = "Unrecognized Classification Label Value";
                    return true; // Not one of mLabelsValues
                }

                // Return text from mainLabelValues (copy text to classificationLabelTextToShow)
                labelTextToShow = mClassificationCfg.mainLabelValues[idx].text;

                labels.Add(mClassificationCfg.mainLabelName + ":" + labelValue);

                // Check dependent labels
                string dependentLabelNameFromCfg = String.Empty;
                // The dependent label name is taken only from the first mapping's first field. For
                // example, mappings [Dept/HR, Dept/FIN] give the name "Dept"; a main value with no
                // mappings skips the dependent checks entirely.
                List<DependentValue> mappings = mClassificationCfg.mainLabelValues[idx].mapping;
                if (mappings.Count > 0)
                {
                    // We have dependent label from config
                    dependentLabelNameFromCfg = mappings[0].first;
                }

                string[] dependentLabelValues;
                List<string> dependentLabelTextsToShow = new List<string>();
                if (dependentLabelNameFromCfg.Length > 0)
                {
                    // Get dependent label value from custom properties
                    string dependentLabelValuesStr = GetCustomProperty(doc, dependentLabelNameFromCfg);
                    if (dependentLabelValuesStr.Length <= 0)
                    {
                        // Doc is missing dependent label
                        mislabelReason = "Dependent Label Name or Value is missing from Custom Properties";
                        return true;
                    }

                    // We might have more than one value in dependentLabelValues delimited with ';'
                    dependentLabelValues = dependentLabelValuesStr.Split(new string[] { ";" }, StringSplitOptions.None);

                    // Combined number of dependent labels shouldn't be greater than number of dependent labels in config
                    if (dependentLabelValues.Length > mappings.Count)
                    {
                        mislabelReason = "Wrong Dependent Label Values in Custom Properties";
                        return true;
                    }

                    bool valuesFound = true;
                    // Unlike IsMislabeledOld, this loop does not stop at the first unknown value.
                    // Every value that does match is still added to labels before the method
                    // returns true.
                    foreach (string dependentLabelValue in dependentLabelValues)
                    {
                        bool labelValueFound = false;
                        foreach (DependentValue mapping in mappings)
                        {
                            if (dependentLabelValue == mapping.second)
                            {
                                labelValueFound = true;
                                labels.Add(dependentLabelNameFromCfg + ":" + dependentLabelValue);
                                break;
                            }
                        }
                        if (!labelValueFound)
                        {
                            valuesFound = false;
                        }
                    }

                    if (!valuesFound)
                    {
                        mislabelReason = "Wrong Dependent Label Values in Custom Properties";
                        return true;
                    }

                    bool wrongLabelValue = false;
                    bool labelNameFound = false;
                    // Display texts for the dependent values come from the additionalLabels entry
                    // whose name equals the dependent label name. For example, "HR;FIN" might map
                    // to the texts "Human Resources" and "Finance". Only the first entry with that
                    // name is used.
                    foreach (ClassificationLabel classificationLabel in mClassificationCfg.additionalLabels)
                    {
                        if (dependentLabelNameFromCfg == classificationLabel.name)
                        {
                            foreach (string dependentLabelValue in dependentLabelValues)
                            {
                                bool labelValueFound = false;
                                foreach (ClassificationValue val in classificationLabel.values)
                                {
                                    if (val.name == dependentLabelValue)
                                    {
                                        dependentLabelTextsToShow.Add(val.text);
                                        labelValueFound = true;
                                        break;
                                    }
                                }
                                if (!labelValueFound)
                                {
                                    wrongLabelValue = true;
                                    break;
                                }
                            }
                            labelNameFound = true;
                            break;
                        }
                    }

                    // dependent labels not matching is not a blocking issue, only in the case when
                    // comparison with header/footer templates is required
                    if (!labelNameFound | wrongLabelValue)
                    {
                        // Returns "not mislabeled" without checking the header or footer.
                        // labelTextToShow and labels are already filled, but
                        // dependentLabelTextToShow keeps the value it had on entry.
                        return false;
                    }
                }

                // concatenate arrays of dependent labels names and values
                string dependentLabelNameCombinedWithValue = String.Empty;
                if (dependentLabelNameFromCfg.Length > 0)
                {
                    // Joins the display texts with ";" between them and none after the last. For
                    // example, ["Human Resources","Finance"] becomes "Human Resources;Finance",
                    // and an empty list leaves the empty string.
                    for (int i = dependentLabelTextsToShow.Count, x = 0; x < i; x++)
                    {
                        dependentLabelNameCombinedWithValue += dependentLabelTextsToShow[x];
                        if (x != (i - 1))
                            dependentLabelNameCombinedWithValue += ";";
                    }
                }

                dependentLabelTextToShow = dependentLabelNameCombinedWithValue;

                // from here label correspond to template and dependant label correspond to template
                // check that the header/footer match the template

                string headerText = String.Empty;
                string footerText = String.Empty;

                // Slide and master text is read only when at least one comparison is on, because
                // walking the shapes costs COM calls on every slide source.
                if (mClassificationCfg.compareHeader || mClassificationCfg.compareFooter)
                {
                    ProcessPresentationStuff(doc, out headerText, out footerText);
                }

                if (mClassificationCfg.compareHeader)
                {
                    // Combine the labels and resolve the templates
                    bool foundHeaderTemplate = false;
                    // Alternatives separated by %%OR%% are tried in order, and the first one found
                    // as a separate word sequence wins. For example, "Class:
                    // %%CLASSIFICATION_LABEL%%%%OR%%%%CLASSIFICATION_LABEL%%" with label text
                    // "Internal" tries "Class: Internal", then "Internal".
                    string[] templatesOR = mClassificationCfg.headerTemplate.Split(new string[] { "%%OR%%" }, StringSplitOptions.None);
                    foreach (string templateOR in templatesOR)
                    {
                        string headerTemplateCombined = templateOR.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[idx].text);
                        headerTemplateCombined = headerTemplateCombined.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelNameCombinedWithValue);

                        // Search for the section we should compare, strip it and compare with template
                        int index = 0;
                        while (index != -1)
                        {
                            // If the resolved template is empty, IndexOf returns the start index
                            // at every position and isSeparate decides the outcome; a failed
                            // empty match moves the search one position forward.
                            index = headerText.IndexOf(headerTemplateCombined, index);
                            if (index != -1)
                            {
                                int end = index + headerTemplateCombined.Length;
                                if (isSeparate(headerText, index, end))
                                {
                                    foundHeaderTemplate = true;
                                    // Only the first separate occurrence is removed, so the
                                    // leftover text can be checked for other markings below. For
                                    // example, "Internal\rDraft\r" minus "Internal" leaves
                                    // "\rDraft\r".
                                    headerText = headerText.Remove(index, headerTemplateCombined.Length);
                                    break;
                                }
                                else
                                {
                                    // A non-separate hit of a non-empty template resumes the
                                    // search at its end. For example, "XInternal Internal" with
                                    // "Internal" first hits index 1, where the preceding character
                                    // is 'X', then resumes at 9 and accepts the hit at 10.
                                    index = (end > index) ? end : (index < headerText.Length ? index + 1 : -1);
                                }
                            }
                        }

                        if (foundHeaderTemplate)
                        {
                            break;
                        }
                    }

                    if (!foundHeaderTemplate)
                    {
                        mislabelReason = "No Classification in the Header";
                        return true; // Can't find right header text
                    }

                    // Leftover text usually holds at least the carriage return separators, so this
                    // check runs whenever a header shape had text. It flags any configured label
                    // name, value name or value text still present after the accepted match was
                    // removed.
                    if (mClassificationCfg.disallowMultipleInHeader && (headerText.Length > 0)
                        && multipleDifferentMarkings(headerText))
                    {
                        mislabelReason = "Multiple classifications in the Header are disallowed";
                        return true;
                    }
                }

                if (mClassificationCfg.compareFooter)
                {
                    // Combine the labels and resolve the templates
                    bool foundFooterTemplate = false;
                    // The footer is matched exactly like the header, using footerTemplate. Its
                    // leftover check uses the same disallowMultipleInHeader flag.
                    string[] templatesOR = mClassificationCfg.footerTemplate.Split(new string[] { "%%OR%%" }, StringSplitOptions.None);
                    foreach (string templateOR in templatesOR)
                    {
                        string footerTemplateCombined = templateOR.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[idx].text);
                        footerTemplateCombined = footerTemplateCombined.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelNameCombinedWithValue);

                        int index = 0;
                        while (index != -1)
                        {
                            index = footerText.IndexOf(footerTemplateCombined, index);
                            if (index != -1)
                            {
                                int end = index + footerTemplateCombined.Length;
                                if (isSeparate(footerText, index, end))
                                {
                                    foundFooterTemplate = true;
                                    footerText = footerText.Remove(index, footerTemplateCombined.Length);
                                    break;
                                }
                                else
                                {
                                    index = (end > index) ? end : (index < footerText.Length ? index + 1 : -1);
                                }
                            }
                        }

                        if (foundFooterTemplate)
                        {
                            break;
                        }
                    }

                    if (!foundFooterTemplate)
                    {
                        mislabelReason = "No Classification in the Footer";
                        return true; // Can't find right footer text
                    }

                    if (mClassificationCfg.disallowMultipleInHeader && (footerText.Length > 0)
                        && multipleDifferentMarkings(footerText))
                    {
                        mislabelReason = "Multiple classifications in the Footer are disallowed";
                        return true;
                    }
                }

            } // lock(mSettingsLock)
            return false;
        }

        /// <summary>
        /// Returns true if the text contains the main label name, or any name or text of a main or
        /// additional label value. The search is an ordinal substring search, not a word match. An
        /// empty name or text in the configuration matches any text, because IndexOf of an empty
        /// string returns 0.
        /// </summary>
        private bool multipleDifferentMarkings(string text)
        {
            if (text.IndexOf(mClassificationCfg.mainLabelName) != -1)
            {
                return true;
            }
            foreach (ClassificationValue clsVal in mClassificationCfg.mainLabelValues)
            {
                if ((text.IndexOf(clsVal.name) != -1) || (text.IndexOf(clsVal.text) != -1))
                {
                    return true;
                }
            }
            foreach (ClassificationLabel clsLabel in mClassificationCfg.additionalLabels)
            {
                if (text.IndexOf(clsLabel.name) != -1)
                {
                    return true;
                }
                foreach (ClassificationValue clsVal in clsLabel.values)
                {
                    if ((text.IndexOf(clsVal.name) != -1) || (text.IndexOf(clsVal.text) != -1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Treats a match as separate when the character before begin and the character at end are
        /// each a space, vertical tab, carriage return, line feed or tab. The start and end of the
        /// string also count as boundaries. For example, in "A Internal" the match at 2..10 is
        /// separate, while in "AInternal" the match at 1..9 is not.
        /// </summary>
        private bool isSeparate(string text, int begin, int end)
        {
            if (begin > 0)
            {
                char s = text[begin - 1];
                if (s != ' ' && s != 11 /* VT */ && s != '\r' && s != '\n' && s != '\t')
                {
                    return false;
                }
            }

            if (end < text.Length)
            {
                char e = text[end];
                if (e != ' ' && e != 11 /* VT */ && e != '\r' && e != '\n' && e != '\t')
                {
                    return false;
                }
            }

            return true;
        }

        // ELVEDOR
        private bool IsMislabeledOld(Presentation doc)
        {
            lock (mSettingsLock)
            {
                string labelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);

                if (labelValue.Length == 0)
                {
                    return true; // Doesn't contain main label
                }

                // Is it one of the mLabelsValues?
                int idx = FindValue(labelValue, mClassificationCfg.mainLabelValues);
                if (idx == -1)
                {
                    // Not one of mLabelsValues
                    return true;
                }

                string dependentLabelNameFromCfg = String.Empty;
                List<DependentValue> mappings = mClassificationCfg.mainLabelValues[idx].mapping;
                if (mappings.Count > 0)
                {
                    // We have dependent label from config
                    dependentLabelNameFromCfg = mappings[0].first;
                }

                string[] dependentLabelValues;
                List<string> dependentLabelTextsToShow = new List<string>();
                if (dependentLabelNameFromCfg.Length > 0)
                {
                    // Get dependent label value from custom properties
                    string dependentLabelValuesStr = GetCustomProperty(doc, dependentLabelNameFromCfg);
                    if (dependentLabelValuesStr.Length <= 0)
                    {
                        // Doc is missing dependent label
                        return true;
                    }

                    // We might have more than one value in dependentLabelValues delimited with ';'
                    dependentLabelValues = dependentLabelValuesStr.Split(new string[] { ";" }, StringSplitOptions.None);

                    // Combined number of dependent labels shouldn't be greater than number of dependent labels in config
                    if (dependentLabelValues.Length > mappings.Count)
                    {
                        return true;
                    }

                    bool valuesFound = true;
                    foreach (string dependentLabelValue in dependentLabelValues)
                    {
                        bool labelValueFound = false;
                        foreach (DependentValue mapping in mappings)
                        {
                            if (dependentLabelValue == mapping.second)
                            {
                                labelValueFound = true;
                                break;
                            }
                        }
                        if (!labelValueFound)
                        {
                            valuesFound = false;
                            // This version stops at the first dependent value that has no mapping,
                            // since it collects no labels that would need the remaining matches.
                            break;
                        }
                    }

                    if (!valuesFound)
                    {
                        return true; // Something is wrong with dependent labels
                    }

                    if (!mClassificationCfg.compareHeader && !mClassificationCfg.compareFooter)
                    {
                        return false; // text from header/footer shouldn't be checked
                    }

                    bool wrongLabelValue = false;
                    bool labelNameFound = false;
                    foreach (ClassificationLabel classificationLabel in mClassificationCfg.additionalLabels)
                    {
                        if (dependentLabelNameFromCfg == classificationLabel.name)
                        {
                            foreach (string dependentLabelValue in dependentLabelValues)
                            {
                                bool labelValueFound = false;
                                foreach (ClassificationValue val in classificationLabel.values)
                                {
                                    if (val.name == dependentLabelValue)
                                    {
                                        dependentLabelTextsToShow.Add(val.text);
                                        labelValueFound = true;
                                        break;
                                    }
                                }
                                if (!labelValueFound)
                                {
                                    wrongLabelValue = true;
                                    break;
                                }
                            }
                            labelNameFound = true;
                            break;
                        }
                    }

                    // dependent labels not matching is not a blocking issue, only in the case when
                    // comparison with header/footer templates is required
                    if (!labelNameFound | wrongLabelValue)
                    {
                        return false;
                    }
                }

                // concatenate arrays of dependent labels names and values
                string dependentLabelNameCombinedWithValue = String.Empty;
                if (dependentLabelNameFromCfg.Length > 0)
                {
                    for (int i = dependentLabelTextsToShow.Count, x = 0; x < i; x++)
                    {
                        dependentLabelNameCombinedWithValue += dependentLabelTextsToShow[x];
                        if (x != (i - 1))
                            dependentLabelNameCombinedWithValue += ";";
                    }
                }

                // from here label correspond to template and dependant label correspond to template
                // check that the header/footer match the template

                string headerText = String.Empty;
                string footerText = String.Empty;
                
                if (mClassificationCfg.compareHeader || mClassificationCfg.compareFooter)
                {
                    ProcessPresentationStuff(doc, out headerText, out footerText);
                }

                if (mClassificationCfg.compareHeader)
                {
                    // Combine the labels and resolve the templates
                    string headerTemplateCombined = mClassificationCfg.headerTemplate;
                    headerTemplateCombined = headerTemplateCombined.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[idx].text);
                    headerTemplateCombined = headerTemplateCombined.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelNameCombinedWithValue);

                    // Search for the sections we should compare, strip them and compare with template
                    bool foundHeaderTemplate = false;
                    int index = 0;
                    // After a separate hit is removed, index stays where it was, and the search
                    // continues on the shortened string. For example, with template "C", "C\rC\r"
                    // becomes "\rC\r" and then "\r\r" before IndexOf returns -1. A non-separate
                    // hit resumes at its end.
                    while (index != -1)
                    {
                        index = headerText.IndexOf(headerTemplateCombined, index);
                        if (index != -1)
                        {
                            int end = index + headerTemplateCombined.Length;
                            if (isSeparate(headerText, index, end))
                            {
                                foundHeaderTemplate = true;
                                headerText = headerText.Remove(index, headerTemplateCombined.Length);
                            }
                            else
                            {
                                index = end;
                            }
                        }
                    }

                    if (!foundHeaderTemplate)
                    {
                        return true; // Can't find right header text
                    }

                    // The leftover text after every separate occurrence has been removed is
                    // checked for any other configured marking.
                    if (mClassificationCfg.disallowMultipleInHeader && (headerText.Length > 0)
                        && multipleDifferentMarkings(headerText))
                    {
                        return true;
                    }
                }

                if (mClassificationCfg.compareFooter)
                {
                    // Combine the labels and resolve the templates
                    string footerTemplateCombined = mClassificationCfg.footerTemplate;
                    footerTemplateCombined = footerTemplateCombined.Replace("%%CLASSIFICATION_LABEL%%", mClassificationCfg.mainLabelValues[idx].text);
                    footerTemplateCombined = footerTemplateCombined.Replace("%%CLASSIFICATION_DEPENDENT_LABEL%%", dependentLabelNameCombinedWithValue);

                    // Search for the sections we should compare, strip them and compare with template
                    bool foundFooterTemplate = false;
                    int index = 0;
                    while (index != -1)
                    {
                        index = footerText.IndexOf(footerTemplateCombined, index);
                        if (index != -1)
                        {
                            int end = index + footerTemplateCombined.Length;
                            if (isSeparate(footerText, index, end))
                            {
                                foundFooterTemplate = true;
                                footerText = footerText.Remove(index, footerTemplateCombined.Length);
                            }
                            else
                            {
                                index = end;
                            }
                        }
                    }

                    if (!foundFooterTemplate)
                    {
                        return true; // Can't find right footer text
                    }

                    if (mClassificationCfg.disallowMultipleInHeader && (footerText.Length > 0)
                        && multipleDifferentMarkings(footerText))
                    {
                        return true;
                    }
                }
            } // lock(mSettingsLock)
            return false;
        }
		
        /// <summary>
        /// Reports the first custom property with a non-empty value, checking the main label name
        /// first and then the additional labels in configuration order. Both outputs stay empty
        /// when none is found.
        /// </summary>
        private void FindLabelInCustomProperties(Presentation doc, out string labelName, out string labelValue)
        {
            labelName = String.Empty;
            labelValue = String.Empty;

            lock (mSettingsLock)
            {
                labelValue = GetCustomProperty(doc, mClassificationCfg.mainLabelName);
                if (labelValue.Length > 0)
                {
                    labelName = mClassificationCfg.mainLabelName;
                    return;
                }

                foreach (ClassificationLabel c in mClassificationCfg.additionalLabels)
                {
                    labelValue = GetCustomProperty(doc, c.name);
                    if (labelValue.Length > 0)
                    {
                        labelName = c.name;
                        return;
                    }
                }
            }
        }

        // Check Nordato
        private bool CheckNordatoFeatures(Presentation doc)
        {
            bool result = false; // true if operation on the documend should be canceled

            if (!mAllowOverrideClassification || mForceUserToJustify)
            {
                string currentLabelName = String.Empty;
                string currentLabelValue = String.Empty;
                int idx = -1;

                // GetIUnknownForObject adds a reference, which is released right after the lookup.
                // COM identity guarantees that the same object yields the same IUnknown pointer,
                // so the pointer can serve as the cache key.
                IntPtr pUnk = Marshal.GetIUnknownForObject(doc);

                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocsNordato.Count; ++i)
                    {
                        if (pUnk == mClassifiedDocsNordato[i].docPtr)
                        {
                            idx = i;
                            currentLabelName = mClassifiedDocsNordato[idx].labelName;
                            currentLabelValue = mClassifiedDocsNordato[idx].labelValue;
                            break;
                        }
                    }
                }

                Marshal.Release(pUnk);

                if (idx != -1)
                {
                    string labelName = String.Empty;
                    // The value is re-read under the cached label name. An empty result means that
                    // property was removed or cleared.
                    string labelValue = GetCustomProperty(doc, currentLabelName);

                    if (labelValue != currentLabelValue)
                    {
                        if (!mAllowOverrideClassification)
                        {
                            // Show a warning and cancel the operation
                            labelValue = String.Empty;
                            result = true;
                            WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: classification overriden");
                            // The message arguments are placeholder/value pairs, each ended by a
                            // null character. For example, cached "Conf" and "High" give
                            // "%CLASSIFICATION_LABEL%\0Conf:High\0".
                            FileClassificationBlockedMessageBox("%CLASSIFICATION_LABEL%" + '\0' + currentLabelName + ":" + currentLabelValue + '\0');
                        }
                        else if (mForceUserToJustify)
                        {
                            string justification;
                            // The user may either revert the change, which cancels the operation,
                            // or give a justification. The justification is then sent with the
                            // event below.
                            bool reverted = GetOverrideClassifyJustification(
                                "%FILE%" + '\0' + doc.Name + '\0' +
                                "%CLASSIFICATION_LABEL%" + '\0' + currentLabelName + ":" + currentLabelValue + '\0',
                                out justification);
                            if (reverted) // changes were reverted and user is unable to save changes
                            {
                                labelValue = String.Empty;
                                result = true;
                                WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: UJ");
                            }
                            else
                            {
                                // A non-empty value means the label was changed rather than
                                // removed. The cache then takes the new value, so the same change
                                // is not questioned again.
                                if (labelValue.Length > 0)
                                {
                                    // User overwrote the classification on purpose
                                    // Update cache
                                    labelName = currentLabelName;
                                    mClassifiedDocsNordato[idx].labelValue = labelValue;
                                }
                                else
                                {
                                    // User removed the classification from the file
                                    // Let's first check if there some other tag
                                    FindLabelInCustomProperties(doc, out labelName, out labelValue);
                                    if (labelName.Length > 0)
                                    {
                                        // Some other tag is found but doesn't match
                                        mClassifiedDocsNordato[idx].labelName = labelName;
                                        mClassifiedDocsNordato[idx].labelValue = labelValue;
                                    }
                                    else
                                    {
                                        lock (mClassifiedDocsLock)
                                        {
                                            mClassifiedDocsNordato.RemoveAt(idx);
                                        }
                                    }
                                }
                                // Reports the old and new label name and value with the
                                // justification. On this path result is still false, so the
                                // operation proceeds.
                                SendUserClassificationEvent(doc, currentLabelName, currentLabelValue,
                                    labelName, labelValue, justification,
                                    result);
                            }
                        }
                    }

                }
            }


            // Check if mislabeled
            if (!result)
            {
                // Runs only when nothing above cancelled the operation. The out values from
                // IsMislabeled are not used here; only the verdict and mislabelReason matter.
                if (mForceCorrectClassification)
                {
                    string cachedLabelTextToShow;
                    string cachedDependentLabelTextToShow;
                    List<string> cachedLabels;
                    string cachedProductCodeToShow;
                    string mislabelReason = String.Empty;
                    if (IsMislabeled(INTEGRATION_TYPE.NORDATO, doc, out cachedLabelTextToShow, out cachedDependentLabelTextToShow, 
                        out cachedLabels, out cachedProductCodeToShow, out mislabelReason))
                    {
                        // This is the main thing we're looking for!
                        ShowMislabeledPopup(doc.Name, mislabelReason);
                        result = true;
                        WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: mislabeled");
                    }
                }
            }

            return result;
        }

        #endregion
    }
}

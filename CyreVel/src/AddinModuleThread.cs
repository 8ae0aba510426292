/*
 * Reads classification metadata from an Outlook item and turns it into the text that watermarks
 * show. GetFLOT pulls the first lines of a mail body through its Word editor, while
 * GetNordatoInternetHeader reads a Base64 string property and decodes it into JSON text.
 * FindNordatoClassification scans that JSON with plain substring searches, and
 * NordatoLabelsFromJson parses it into NordatoLabel objects. The two GetNordatoLabelsFor...
 * methods then match those labels against mClassificationCfg through FindValue. The nested
 * data-contract classes describe serialized payloads, and OriginalAttachmentNames places repeated
 * attachment names in numbered subdirectories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Net.Security;
using Microsoft.Win32;
using Microsoft.Office.Core;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace CyreVel
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Shared by every AddinModule instance; any request sent through it that runs longer than
        /// five minutes fails with a timeout.
        /// </summary>
        private static readonly HttpClient mHttpClient = new HttpClient() { Timeout = TimeSpan.FromMinutes(5) };
        /// <summary>
        /// Static, so a single value is shared by all instances and threads; it starts as
        /// String.Empty.
        /// </summary>
        private static String currentEntryId = String.Empty;

        /// <summary>
        /// Get fist lines of text from the mail (FLOT)
        /// </summary>
        /// <param name="mail">Mail</param>
        private String GetFLOT(Outlook.MailItem mail)
        {
            // Walks the body paragraphs in order and stops once two lines are collected. Each
            // vertical tab (0x0B, Word's manual line break) ends a line, and so does each
            // paragraph end. Example: a first paragraph "A\vB\r" gives "A " on the first pass and
            // "B " on the second, with the 0x0D turned into a space. The result is "A B " and no
            // later paragraph is read.
            int flotLinesNumber = 2;
            String flotText = String.Empty;

            // Each COM object has its own variable so the finally block can release whatever was
            // obtained before a failure.
            Outlook.Inspector inspector = null;
            Word.Document wordDocument = null;
            Word.Paragraphs paragraphs = null;
            Word.Paragraph paragraph = null;
            Word.Range range = null;

            try
            {
                inspector = mail.GetInspector;
                // If WordEditor is not a Word.Document, the cast gives null and the next line
                // throws; the catch logs this and the method returns an empty string.
                wordDocument = inspector.WordEditor as Word.Document;
                paragraphs = wordDocument.Paragraphs;
                WriteLog(LogLevel.DEBUG, "Body Paragraphs Count: " + paragraphs.Count.ToString());
                int flotLinesCnt = 0;

                // Word collections are 1-based, so the index starts at 1 and runs up to Count
                // inclusive.
                for (int index = 1; index <= paragraphs.Count; index++)
                {
                    paragraph = paragraphs[index];
                    range = paragraph.Range;
                    // prevPos is where the current line starts inside this paragraph's text; pos
                    // is the next break found, or -1 once the paragraph's last segment has been
                    // taken.
                    int pos = 0;
                    int prevPos = 0;
                    while (pos != -1 && flotLinesCnt < flotLinesNumber)
                    {
                        // The counter rises before the search, so the final segment of a paragraph
                        // counts as a line too.
                        flotLinesCnt++;
                        pos = range.Text.IndexOf((char)0x000B, prevPos);
                        if (pos != -1)
                        {
                            String text = range.Text.Substring(prevPos, pos - prevPos);
                            flotText += (text.Replace('\u25cf', ';')) + " ";
                            // Steps past the break character so the next search and substring
                            // begin on the following line.
                            pos += 1;
                            prevPos = pos;
                        }
                        else
                        {
                            String text = range.Text.Substring(prevPos, range.Text.Length - prevPos);
                            text = text.Replace('\u25cf', ';');
                            // Only this branch replaces the carriage return, because the
                            // paragraph's last segment carries the 0x0D paragraph mark.
                            flotText += text.Replace((char)0x000D, ' ');  
                        }
                    }

                    // Released and set to null for each paragraph, so the finally block does not
                    // release them a second time and earlier paragraphs' objects are not kept.
                    Marshal.ReleaseComObject(range);
                    range = null;
                    Marshal.ReleaseComObject(paragraph);
                    paragraph = null;
                    // The inner loop stops at the limit, but this separate check is what stops the
                    // outer loop from reading further paragraphs.
                    if(flotLinesCnt >= flotLinesNumber)
                    {
                        break;
                    }
                }

                if (flotText.Length > 0)
                {
                    // The byte-pair replacement below runs once on the whole collected text, after
                    // collection has finished.
                    flotText = CleanupNordatoShit(flotText);
                }

                // IsEmpty decides whether the result counts as empty; if it does, the text is
                // normalized to String.Empty before it is logged and returned.
                if (IsEmpty(flotText))
                {
                    flotText = String.Empty;
                }

                WriteLog(LogLevel.DEBUG, "FLOT: " + flotText);
            }
            catch (Exception ex)
            {
                // Failures are logged rather than thrown; the caller gets whatever text was
                // collected before the exception, without the cleanup steps above.
                WriteLog(LogLevel.EXCEPTION, "GetFLOT: " + ex.Message);
            }
            finally
            {
                // Released in reverse order of acquisition; range and paragraph are non-null here
                // only when an exception left them set inside the loop.
                if (range != null) { Marshal.ReleaseComObject(range); }
                if (paragraph != null) { Marshal.ReleaseComObject(paragraph); }
                if (paragraphs != null) { Marshal.ReleaseComObject(paragraphs); }
                if (wordDocument != null) { Marshal.ReleaseComObject(wordDocument); }
                if (inspector != null) { Marshal.ReleaseComObject(inspector); }
            }
            return flotText;
        }

        /// <summary>
        /// No space coding UTF-8 string
        /// </summary>
        /// <param name="headerFooterText">Text containing control characters (coded in UTF-8)</param>
        /// <returns>Text with control character replaced by space</returns>
        private string CleanupNordatoShit(String headerFooterText)
        {
            //A0 - no space
            byte[] B = { 0xC2, 0xA0 };
            // The two bytes are decoded as UTF-8 on each call, and every occurrence of the
            // resulting string in the input is replaced by a single space.
            String temp = Encoding.UTF8.GetString(B);
            return headerFooterText.Replace(temp, " ");
        }

        /// <summary>
        /// Gets Internet header from Nordato meta-data
        /// </summary>
        /// <param name="item">Mail or Meeting item</param>
        /// <returns>Decoded Nordato meta-data</returns>
        private String GetNordatoInternetHeader(object item)
        {
            // The full property name is this namespace prefix followed by propTag, and it is read
            // as one string property through the item's PropertyAccessor.
            String propAccvessorHeaders = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";
            String propTag = "x-nordato-metadata-40";
            String headerText = string.Empty;

            Outlook.PropertyAccessor propertyAccessor = null;
            try
            {
                // Only mail and meeting items are read; any other type returns String.Empty, and
                // the finally block still runs with nothing to release.
                if (item is Outlook.MailItem)
                {
                    propertyAccessor = ((Outlook.MailItem)item).PropertyAccessor;
                }
                else if (item is Outlook.MeetingItem)
                {
                    propertyAccessor = ((Outlook.MeetingItem)item).PropertyAccessor;
                }
                else
                {
                    return String.Empty;
                }

                // If the item lacks the property, GetProperty throws and the catch leaves
                // headerText empty.
                headerText = propertyAccessor.GetProperty(propAccvessorHeaders + propTag) as string;
                // The stored value is Base64 text; its bytes are read as UTF-8 to give the JSON
                // string that the label methods below take as input.
                byte[] headerTextBinary = Convert.FromBase64String(headerText);
                headerText = Encoding.UTF8.GetString(headerTextBinary);
                WriteLog(LogLevel.DEBUG, "GetNordatoInternetHeader: " + headerText);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetNordatoInternetHeader: " + ex.Message);
            }
            finally
            {
                if (propertyAccessor != null) { Marshal.ReleaseComObject(propertyAccessor); }
            }
            return headerText;
        }

        /// <summary>
        /// Looking for the main classification label value
        /// </summary>
        /// <param name="jsonStr">Nordato meta-data</param>
        /// <param name="forScreenWatermark">True if for screen watermarking</param>
        /// <returns>If no classification found then for screen watermarking "Mislabelled email" is returned, for header and footer watermarking - an empty string</returns>
        internal String FindNordatoClassification(String jsonStr, bool forScreenWatermark)
        {
            // Scans the text with substring searches rather than a JSON parser: it jumps to the
            // "Metadata" key, then to "props", and then walks the entries one "n" key at a time.
            if (jsonStr.Length == 0) { return String.Empty; }
            int index = jsonStr.IndexOf("\"Metadata\"");
            if (index != -1)
            {
                index += "\"Metadata\"".Length;
                // The "props" search starts after "Metadata", so a "props" key appearing earlier
                // in the text is ignored.
                index = jsonStr.IndexOf("\"props\"", index);
                if (index != -1)
                {
                    index += "\"props\"".Length;
                    // mClassificationCfg is read only while mSettingsLock is held; the returns
                    // inside leave the lock through the lock statement's implicit finally.
                    lock (mSettingsLock)
                    {
                        while (index < jsonStr.Length)
                        {
                            var nameIndex = jsonStr.IndexOf("\"n\"", index);
                            if (nameIndex == -1) { break; }
                            nameIndex += "\"n\"".Length;
                            // Each entry's slice runs from just after one "n" key to the next one,
                            // or to the end of the text for the last entry. index then moves to
                            // that next key, so the loop always advances.
                            var nextNameIndex = jsonStr.IndexOf("\"n\"", nameIndex);
                            if (nextNameIndex == -1) { nextNameIndex = jsonStr.Length; }
                            String oneTagInfo = jsonStr.Substring(nameIndex, nextNameIndex - nameIndex);
                            index = nextNameIndex;
                            // The name is matched with its quotes, so a longer name that contains
                            // it does not match; for example, "Class" is not found inside
                            // "Classification".
                            String labelNameStr = "\"" + mClassificationCfg.mainLabelName + "\"";
                            int labelNameIdx = oneTagInfo.IndexOf(labelNameStr);
                            if (labelNameIdx != -1)
                            {
                                labelNameIdx += labelNameStr.Length;
                                // Only the text after the label name is searched for values, so
                                // the name itself cannot be taken for a value.
                                oneTagInfo = oneTagInfo.Substring(labelNameIdx);
                                // Values are tried in configuration order, and the first one found
                                // anywhere in the slice wins, whatever its position in the text.
                                foreach (var value in mClassificationCfg.mainLabelValues)
                                {
                                    if (oneTagInfo.IndexOf("\"" + value.name + "\"") != -1)
                                    {
                                        WriteLog(LogLevel.DEBUG, "FindNordatoClassification: " + value.name);
                                        return value.name;
                                    }
                                }

                                // Reached when the main label entry exists but holds none of the
                                // configured values; a text with no main label entry at all falls
                                // through to the final empty return instead.
                                if (forScreenWatermark)
                                {
                                    return "Mislabelled email";
                                }
                                else
                                {
                                    return String.Empty;
                                }
                            }
                        }
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Get all labels and their values from the Nordato meta-data
        /// </summary>
        /// <param name="jsonStr">Nordato meta-data</param>
        /// <returns>List of NordatoLabel</returns>
        internal List<NordatoLabel> NordatoLabelsFromJson(String jsonStr)
        {
            List<NordatoLabel> labels = new List<NordatoLabel>();
            try
            {
                // JsonReaderWriterFactory maps JSON to XML, turning object keys into element names
                // and array entries into "item" elements. The path root/Metadata/props therefore
                // yields one element per label entry, each with "n" and "vals" children.
                var json = XDocument.Load(JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(jsonStr), new XmlDictionaryReaderQuotas()));
                var rootElement = json.Root.Element("Metadata").Element("props");
                // Children of props without an "n" element are skipped and add no label.
                var xOneLabelTagInfoItems = rootElement.Nodes();
                foreach (var xNode in xOneLabelTagInfoItems)
                {
                    var xOneLabelTagInfoItem = xNode as XElement;
                    var xTagNameElement = xOneLabelTagInfoItem.Element("n");
                    if (xTagNameElement != null)
                    {
                        NordatoLabel label = new NordatoLabel();
                        var xValElement = xOneLabelTagInfoItem.Element("vals");
                        // Descendants finds every "item" below vals, and the text of each item's
                        // "value" element is added in document order.
                        var xValItems = xValElement.Descendants("item");
                        foreach (var xVal in xValItems)
                        {
                            var xVal2 = xVal.Element("value");
                            label.values.Add(xVal2.Value);
                        }
                        // Labels without values are dropped, so every returned label has at least
                        // one value; the name is assigned only to labels that are kept.
                        if (label.values.Count > 0)
                        {
                            label.name = xTagNameElement.Value;
                            labels.Add(label);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse or structure failure is logged together with the input, and the labels
                // collected up to that point are returned, possibly none.
                WriteLog(LogLevel.EXCEPTION, "GetNordatoLabels: " + ex.Message + ", Nordato json: " + jsonStr);
            }
            return labels;
        }

        /// <summary>
        /// Search label value by label name
        /// </summary>
        /// <param name="labels">List of labels</param>
        /// <param name="labelName">Search for this label</param>
        /// <returns>String containing label value</returns>
        private string GetLabelValue(List<NordatoLabel> labels, String labelName)
        {
            // Returns the first value of the first label whose name matches exactly and
            // case-sensitively and that has values. A same-named label with an empty list is
            // passed over, and no match gives String.Empty.
            foreach (var label in labels)
            {
                if (label.name == labelName)
                {
                    if (label.values.Count > 0)
                    {
                        return label.values[0];
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Searchs the label value in the list of label values
        /// </summary>
        /// <param name="value">Label value to be searched</param>
        /// <param name="values">List of label values</param>
        /// <returns>-1 if not found, or List element index if found</returns>
        private int FindValue(String value, List<ClassificationValue> values)
        {
            // Linear search using case-sensitive ordinal string equality; with duplicate names,
            // the lowest index is returned. Callers index the list with the result only after
            // checking for -1.
            for (int index = 0; index < values.Count; index++)
            {
                if (value == values[index].name)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets labels values of the main label and of the additional labels from the configuration
        /// </summary>
        /// <param name="jsonStr">Nordato meta-data</param>
        /// <param name="labelTextToShow">String to be displayed on the top of the main watermark</param>
        /// <param name="dependentLabelTextToShow">String to be displayed on the top of the additional watermarks</param>
        internal void GetNordatoLabelsForWatermark(String jsonStr, ref String labelTextToShow, ref String dependentLabelTextToShow)
        {
            // Both ref strings are only assigned or appended to, never cleared, so the caller
            // supplies their starting values; with empty input both stay as passed.
            if (jsonStr == String.Empty)
            {
                return;
            }

            var labels = NordatoLabelsFromJson(jsonStr);

            String mainLabelName = mClassificationCfg.mainLabelName;
            String mainLabelValue = String.Empty;

            //from mlabels extract main label and its value
            foreach (var label in labels)
            {
                // Only the first label carrying the main name is used.
                if (label.name == mainLabelName)
                {
                    if (label.values.Count > 0)
                    {
                        mainLabelValue = label.values[0];
                    }
                    // Removing it keeps the additional-label pass below from showing it again. The
                    // break right after Remove ends the foreach before its enumerator moves on,
                    // which would otherwise throw because the list has changed.
                    labels.Remove(label);
                    break;
                }
            }

            if(mainLabelValue.Length > 0)
            {
                // A configured value shows its configured text, which may be empty; an
                // unconfigured value is shown as read. Example: with config entry name "C1" and
                // text "Confidential", value "C1" gives "Confidential" and value "X" gives "X".
                int mainLabelValueIdx = FindValue(mainLabelValue, mClassificationCfg.mainLabelValues);
                if (mainLabelValueIdx == -1)
                {
                    labelTextToShow = mainLabelValue;
                }
                else
                {
                    labelTextToShow = mClassificationCfg.mainLabelValues[mainLabelValueIdx].text;
                }
            }

            // Output follows the metadata's label order, not the configuration's. Labels with no
            // configured additional label of the same name are skipped, and break stops at the
            // first configured match.
            foreach (var label in labels)
            {
                foreach (var configLabel in mClassificationCfg.additionalLabels)
                {
                    if (configLabel.name == label.name)
                    {
                        foreach (var labelValue in label.values)
                        {
                            // A ';' goes before each value once the string is non-empty, including
                            // a non-empty text passed in by the caller. Example: starting empty,
                            // label Dept with values HR and IT, where only HR is configured with
                            // text "Human Resources", gives "Human Resources;IT".
                            if (dependentLabelTextToShow.Length > 0)
                            {
                                dependentLabelTextToShow += ";";
                            }
                            int configLabelValueIdx = FindValue(labelValue, configLabel.values);
                            // The configured text is used only when it is non-empty; otherwise the
                            // raw value is appended.
                            if(configLabelValueIdx != -1 && configLabel.values[configLabelValueIdx].text.Length > 0)
                            {
                                dependentLabelTextToShow += configLabel.values[configLabelValueIdx].text;
                            }
                            else
                            {
                                dependentLabelTextToShow += labelValue;
                            }
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets values for main watermark
        /// </summary>
        /// <param name="jsonStr">Nordato meta-data</param>
        /// <param name="labelTextToShow">String to be displayed on the screen</param>
        internal void GetNordatoLabelsForScreenWatermark(String jsonStr, ref String labelTextToShow, ref String dependentLabelTextToShow)
        {
            // Unlike GetNordatoLabelsForWatermark, there is no empty check here. An empty string
            // makes the parse fail, which is logged, and nothing is set.
            var labels = NordatoLabelsFromJson(jsonStr);
            // This loop does not stop at the first match, so the last label with the main name
            // decides the value.
            String mainLabelName = mClassificationCfg.mainLabelName;
            String mainLabelValue = String.Empty;
            foreach (var label in labels)
            {
                if (label.name == mainLabelName)
                {
                    if (label.values.Count > 0)
                    {
                        mainLabelValue = label.values[0];
                    }
                }
            }

            // Without a main value, or with a value missing from the configuration,
            // labelTextToShow keeps what the caller passed; dependentLabelTextToShow is never
            // changed by this method.
            if (mainLabelValue.Length == 0)
                return;

            int mainLabelValueIdx = FindValue(mainLabelValue, mClassificationCfg.mainLabelValues);
            if (mainLabelValueIdx == -1)
                return;

            // Only configured values reach the screen, shown as their configured text, so an
            // unknown value is not shown raw as it is in GetNordatoLabelsForWatermark.
            labelTextToShow = mClassificationCfg.mainLabelValues[mainLabelValueIdx].text;
        }

        /// <summary>
        /// DataMember sets no Name, so each field name is also its serialized key; a key missing
        /// from the input leaves its flag false on deserialization.
        /// </summary>
        [DataContract]
        private class ITEMSEND_RESPONSE
        {
            [DataMember]
            internal bool shouldInspect;
            [DataMember]
            internal bool classificationEnabled;
            [DataMember]
            internal bool forceUserToClassify;
            [DataMember]
            internal bool subjectEnabled;
        }

        /// <summary>
        /// Keeps attachment file names unique inside the inspection directory
        /// </summary>
        public class OriginalAttachmentNames
        {
            /// <summary>
            /// Base directory for saved attachments; the first file with a given name is placed
            /// directly inside it.
            /// </summary>
            private String inspectionDir;
            /// <summary>
            /// Holds one entry for each distinct file name seen so far, compared case-sensitively,
            /// with a count of repeats that have been given subdirectories.
            /// </summary>
            private List<AttachmentEntry> attachmentList;

            public OriginalAttachmentNames(String inspectionDir)
            {
                this.inspectionDir = inspectionDir;
                attachmentList = new List<AttachmentEntry>();
            }

            /// <summary>
            /// Creates the path the attachment is saved to
            /// </summary>
            /// <param name="fileName">Attachment file name</param>
            /// <returns>Path to save the attachment, or null if the sub-directory could not be created</returns>
            public String CreateSaveAsPath(String fileName)
            {
                // The directory part of the name is dropped, so names that differ only in path
                // count as the same file. Example with base D: "report.pdf" gives D\report.pdf, a
                // second one gives D\report_1\report.pdf, and a third gives D\report_2\report.pdf.
                fileName = Path.GetFileName(fileName);
                foreach (var entry in attachmentList)
                {
                    if (entry.fileName == fileName)
                    {
                        // The count rises before the directory is created, so a failed attempt
                        // still uses up its number and the next repeat tries the following one.
                        entry.count++;
                        String subDirName = Path.GetFileNameWithoutExtension(fileName) + "_" + entry.count.ToString();
                        String subDirPath = Path.Combine(inspectionDir, subDirName);
                        try
                        {
                            Directory.CreateDirectory(subDirPath);
                        }
                        catch (Exception)
                        {
                            // A failure to create the directory returns null instead of a path, so
                            // callers must check for it.
                            return null;
                        }
                        return Path.Combine(subDirPath, fileName);
                    }
                }

                // Only a first occurrence is registered; later occurrences find this entry and are
                // redirected above.
                attachmentList.Add(new AttachmentEntry(fileName));
                return Path.Combine(inspectionDir, fileName);
            }
        }

        /// <summary>
        /// count starts at 0 and is raised before use, so the first repeat of a name gets the
        /// suffix _1.
        /// </summary>
        public class AttachmentEntry
        {
            public String fileName;
            public int count;

            public AttachmentEntry(String fileName)
            {
                this.fileName = fileName;
                count = 0;
            }
        }

        /// <summary>
        /// With EmitDefaultValue set to false, a null field is left out of the serialized output
        /// instead of being written as null.
        /// </summary>
        [DataContract]
        internal class RECIPIENT
        {
            [DataMember(EmitDefaultValue = false)]
            internal String emailAddress;
            [DataMember(EmitDefaultValue = false)]
            internal String displayName;
        }

        [DataContract]
        private class CLASSIFICATION_DATA
        {
            [DataMember(EmitDefaultValue = false)]
            internal String mln;
            [DataMember(EmitDefaultValue = false)]
            internal String mlv;
        }

        /// <summary>
        /// Combines sender, recipient lists, subject, userClassification and attachment info into
        /// one serialized object; unset members are omitted, as they are for RECIPIENT.
        /// </summary>
        [DataContract]
        private class USER_CLASSIFICATION_EVENT
        {
            [DataMember(EmitDefaultValue = false)]
            internal RECIPIENT from;
            [DataMember(EmitDefaultValue = false)]
            internal List<RECIPIENT> to;
            [DataMember(EmitDefaultValue = false)]
            internal List<RECIPIENT> cc;
            [DataMember(EmitDefaultValue = false)]
            internal List<RECIPIENT> bcc;
            [DataMember(EmitDefaultValue = false)]
            internal String subject;
            [DataMember(EmitDefaultValue = false)]
            internal CLASSIFICATION_DATA userClassification;
            [DataMember(EmitDefaultValue = false)]
            internal List<ATTACHMENT_INFO> attachmentsInfo;
        }

        /// <summary>
        /// Not a data contract; FROM and every list start non-null, so callers can add recipients
        /// without creating them first.
        /// </summary>
        internal class RecipientsInfo
        {
            internal RECIPIENT FROM = new RECIPIENT();
            internal List<RECIPIENT> TO = new List<RECIPIENT>();
            internal List<RECIPIENT> CC = new List<RECIPIENT>();
            internal List<RECIPIENT> BCC = new List<RECIPIENT>();
        }

        [DataContract]
        private class ATTACHMENT_INFO
        {
            [DataMember(EmitDefaultValue = false)]
            internal String name;
            [DataMember(EmitDefaultValue = false)]
            internal String attachmentType;
            [DataMember(EmitDefaultValue = false)]
            internal String url;
        }

        /// <summary>
        /// Label name and its values read from the Nordato meta-data
        /// </summary>
        internal class NordatoLabel
        {
            /// <summary>
            /// Stays empty unless NordatoLabelsFromJson sets it, which it does only for labels that
            /// have values.
            /// </summary>
            public String name;
            /// <summary>
            /// Values in the order they were read; the watermark methods and GetLabelValue use
            /// index 0 for a label's value.
            /// </summary>
            public List<String> values;

            public NordatoLabel()
            {
                name = String.Empty;
                values = new List<String>();
            }
        }

        /// <summary>
        /// Members without explicit values are numbered from 0 in order, UNDEFINED 0 through
        /// DISABLED 5. The aliases below reuse existing numbers, so DUMMY compares equal to BJ and
        /// NONE to UNDEFINED.
        /// </summary>
        internal enum INTEGRATION_TYPE
        {
            UNDEFINED,
            ELVEDOR,
            NORDATO,
            BJ,
            MSIP,
            DISABLED,
            // ApplySettings' name for 3 (treated as DISABLED); ItemSend's name for no integration.
            DUMMY = BJ,
            NONE = UNDEFINED
        }
    }
}

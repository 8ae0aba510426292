/*
 * Turns two XML strings into settings objects, links an Excel workbook's custom document
 * properties to a configured classification label, and attaches or detaches Excel and ribbon event
 * handlers for the active integration mode. SettingsRawFromXML walks the settings XML and sends
 * each section to a helper: CustomizationTopFromXml (which calls HeaderFooterSettingsFromXML),
 * WatermarkSettingsFromXML and PaneSettingsFromXML (which calls PaneCustomizationFromXML).
 * ClassificationCfgFromXML builds a ClassificationConfig the same way, using
 * ClassificationValueFromXml for each value. IsMislabeledMSIP reads mClassificationCfg under
 * mSettingsLock and passes its main label values to FindMSIPLabel. SetFunctionality keeps
 * mIntegration in step with the handlers that are attached, and SettingsRawFromXML also writes
 * mScanningBarDelay directly.
 */
using AddinExpress.MSO;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Office.Interop.Excel;

namespace EvvoTo
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {

        /// <summary>
        /// Looks for custom document properties named after each configured value's id and returns
        /// what it finds in a new MSIPLabel. A "_Name" match sets the config value and the
        /// property's text, and a "_SetDate" match sets the set date. For example, a value with id
        /// "abc" matches properties named "MSIP_Label_abc_Name" and "MSIP_Label_abc_SetDate".
        /// Errors are logged and not rethrown, so the caller always gets an MSIPLabel back.
        /// </summary>
        private MSIPLabel FindMSIPLabel(Microsoft.Office.Interop.Excel.Workbook doc, List<ClassificationValue> valuesFromConfig)
        {
            MSIPLabel output = new MSIPLabel();

            Microsoft.Office.Core.DocumentProperties dPropsFromWorkbook = null;
            try
            {
                // The "as" cast gives null rather than throwing if the collection has some other
                // type, and then the whole search is skipped.
                dPropsFromWorkbook = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                if (dPropsFromWorkbook != null)
                {
                    bool found1 = false;
                    bool found2 = false;
                    // The Office property collection is indexed from 1, so the loop runs from 1
                    // through Count inclusive.
                    for (int i = 1; i <= dPropsFromWorkbook.Count; i++)
                    {
                        Microsoft.Office.Core.DocumentProperty docPropertyFromWorkbook = null;
                        try
                        {
                            docPropertyFromWorkbook = dPropsFromWorkbook[i];
                            
                            // Each property is tested against every configured value, so the work
                            // grows with the number of properties times the number of values.
                            foreach (ClassificationValue val in valuesFromConfig)
                            {
                                if (!found1 && docPropertyFromWorkbook.Name == "MSIP_Label_" + val.id + "_Name")
                                {
                                    output.valueFromConfig = val;
                                    // If the property's Value is null, ToString throws, the catch
                                    // below logs it, and the loop moves on to the next property.
                                    output.valueFromCustomProps = docPropertyFromWorkbook.Value.ToString();
                                }
                                if (!found2 && docPropertyFromWorkbook.Name == "MSIP_Label_" + val.id + "_SetDate")
                                {
                                    output.setDate = docPropertyFromWorkbook.Value.ToString();
                                }

                                if (found1 && found2)
                                {
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            //ignore as intended
                            WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-0: " + ex.Message);
                        }
                        finally
                        {
                            // Releasing in finally frees the COM reference to each property even
                            // when the matching code threw. Setting the variable to null then
                            // drops the managed reference as well.
                            if (docPropertyFromWorkbook != null)
                            {
                                Marshal.ReleaseComObject(docPropertyFromWorkbook);
                            }
                            docPropertyFromWorkbook = null;
                        }
                        if (found1 && found2)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //ignore as intended
                WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-1: " + ex.Message);
            }
            finally
            {
                // The collection is released only after every property has been visited and
                // released, because each one was read through this collection.
                if (dPropsFromWorkbook != null)
                {
                    Marshal.ReleaseComObject(dPropsFromWorkbook);
                }
            }

            // If nothing matched, the fields keep the defaults of a new MSIPLabel.
            // IsMislabeledMSIP treats a null valueFromConfig as unclassified.
            return output;
        }

        /// <summary>
        /// Returns true with mislabelReason set to "Unclassified" when the workbook carries no
        /// property for any main label value. Otherwise it fills the display text, label list and
        /// timestamp and returns false. dependentLabelTextToShow is not written here. labels must
        /// be a non-null list because the found id is appended to it.
        /// </summary>
        private bool IsMislabeledMSIP(Microsoft.Office.Interop.Excel.Workbook doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string timestamp, ref string mislabelReason)
        {
            ClassificationConfig classificationCfg = null;
            // Only the reference is copied under the lock, so the rest of the method works on one
            // config object even if another thread swaps mClassificationCfg. mClassificationCfg
            // must be set before this runs, because its mainLabelValues is read right after.
            lock (mSettingsLock)
            {
                classificationCfg = mClassificationCfg;
            }

            // Only the main label values are searched. The additionalLabels parsed by
            // ClassificationCfgFromXML are not used in this check.
            MSIPLabel label = FindMSIPLabel(doc, classificationCfg.mainLabelValues);
            if (label.valueFromConfig == null)
            {
                mislabelReason = "Unclassified";
                return true;
            }
            else
            {
                labelTextToShow = label.valueFromConfig.text;
                // The id is appended, so anything the caller already put in the list stays in
                // front of it.
                labels.Add(label.valueFromConfig.id);
                // setDate stays at the MSIPLabel default when the workbook has a "_Name" property
                // but no matching "_SetDate" property.
                timestamp = label.setDate;
            }

            return false;
        }
        
        

        /// <summary>
        /// Moves the event subscriptions from the current mode in mIntegration to the new one. The
        /// four handlers WorkbookOpen, WorkbookBeforeSave, WindowActivate and WindowDeactivate are
        /// active in every mode except DISABLED; ELVEDOR also adds the ribbon and the remaining
        /// workbook and window handlers.
        /// </summary>
        private void SetFunctionality(INTEGRATION_TYPE newIntegrationType)
        {
            // The early return for an unchanged mode matters because each branch below adds
            // handlers with +=. Running a branch twice would subscribe a handler twice, and it
            // would then fire twice per event.
            if (newIntegrationType == mIntegration)
            {
                return;
            }

            // The switch is on the old mode, and each case applies only the difference to the new
            // mode. Moves among NORDATO, MS and BJ change nothing, because all three use the same
            // four base handlers.
            switch (mIntegration)
            {
                case INTEGRATION_TYPE.ELVEDOR:

                    // Leaving ELVEDOR always removes its extra handlers first, whatever the target
                    // mode is.
                    adxRibbonGroup1.PropertyChanging -= adxRibbonGroup1_PropertyChanging;
                    adxRibbonMenu1.OnCreate -= adxRibbonMenu1_OnCreate;
                    adxRibbonMenu1.PropertyChanging -= adxRibbonMenu1_PropertyChanging;
                    adxExcelAppEvents1.NewWorkbook -= adxExcelAppEvents1_NewWorkbook;
                    adxExcelAppEvents1.WorkbookBeforeClose -= adxExcelAppEvents1_WorkbookBeforeClose;
                    adxExcelAppEvents1.WindowResize -= adxExcelAppEvents1_WindowResize;
                    adxExcelAppEvents1.WorkbookAfterSave -= adxExcelAppEvents1_WorkbookAfterSave;

                    // ELVEDOR to DISABLED removes the seven extras above and these four base
                    // handlers, so all eleven are detached.
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxExcelAppEvents1.WorkbookOpen -= adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave -= adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate -= adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate -= adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.NORDATO || 
                        newIntegrationType == INTEGRATION_TYPE.MS || 
                        newIntegrationType == INTEGRATION_TYPE.BJ)
                    {
                        //do nothing
                    }
                    break;
                case INTEGRATION_TYPE.NORDATO:

                    // From NORDATO, MS or BJ only the four base handlers are attached, so DISABLED
                    // needs just these four removals.
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxExcelAppEvents1.WorkbookOpen -= adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave -= adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate -= adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate -= adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        // From NORDATO, MS or BJ the base handlers are already attached, so only the
                        // ELVEDOR extras are added here.
                        adxRibbonGroup1.PropertyChanging += adxRibbonGroup1_PropertyChanging;
                        adxRibbonMenu1.OnCreate += adxRibbonMenu1_OnCreate;
                        adxRibbonMenu1.PropertyChanging += adxRibbonMenu1_PropertyChanging;
                        adxExcelAppEvents1.NewWorkbook += adxExcelAppEvents1_NewWorkbook;
                        adxExcelAppEvents1.WorkbookBeforeClose += adxExcelAppEvents1_WorkbookBeforeClose;
                        adxExcelAppEvents1.WindowResize += adxExcelAppEvents1_WindowResize;
                        adxExcelAppEvents1.WorkbookAfterSave += adxExcelAppEvents1_WorkbookAfterSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.MS || 
                        newIntegrationType == INTEGRATION_TYPE.BJ)
                    {
                        //do nothing
                    }
                    break;
                case INTEGRATION_TYPE.BJ:
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxExcelAppEvents1.WorkbookOpen -= adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave -= adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate -= adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate -= adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += adxRibbonGroup1_PropertyChanging;
                        adxRibbonMenu1.OnCreate += adxRibbonMenu1_OnCreate;
                        adxRibbonMenu1.PropertyChanging += adxRibbonMenu1_PropertyChanging;
                        adxExcelAppEvents1.NewWorkbook += adxExcelAppEvents1_NewWorkbook;
                        adxExcelAppEvents1.WorkbookBeforeClose += adxExcelAppEvents1_WorkbookBeforeClose;
                        adxExcelAppEvents1.WindowResize += adxExcelAppEvents1_WindowResize;
                        adxExcelAppEvents1.WorkbookAfterSave += adxExcelAppEvents1_WorkbookAfterSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.NORDATO || 
                        newIntegrationType == INTEGRATION_TYPE.MS)
                    {
                        //do nothing
                    }
                    break;
                case INTEGRATION_TYPE.MS:
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxExcelAppEvents1.WorkbookOpen -= adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave -= adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate -= adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate -= adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += adxRibbonGroup1_PropertyChanging;
                        adxRibbonMenu1.OnCreate += adxRibbonMenu1_OnCreate;
                        adxRibbonMenu1.PropertyChanging += adxRibbonMenu1_PropertyChanging;
                        adxExcelAppEvents1.NewWorkbook += adxExcelAppEvents1_NewWorkbook;
                        adxExcelAppEvents1.WorkbookBeforeClose += adxExcelAppEvents1_WorkbookBeforeClose;
                        adxExcelAppEvents1.WindowResize += adxExcelAppEvents1_WindowResize;
                        adxExcelAppEvents1.WorkbookAfterSave += adxExcelAppEvents1_WorkbookAfterSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.NORDATO || 
                        newIntegrationType == INTEGRATION_TYPE.BJ)
                    {
                        //do nothing
                    }
                    break;
                case INTEGRATION_TYPE.DISABLED:
                    // From DISABLED nothing is attached, so ELVEDOR needs both the extras and the
                    // base handlers.
                    if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += adxRibbonGroup1_PropertyChanging;
                        adxRibbonMenu1.OnCreate += adxRibbonMenu1_OnCreate;
                        adxRibbonMenu1.PropertyChanging += adxRibbonMenu1_PropertyChanging;
                        adxExcelAppEvents1.NewWorkbook += adxExcelAppEvents1_NewWorkbook;
                        adxExcelAppEvents1.WorkbookBeforeClose += adxExcelAppEvents1_WorkbookBeforeClose;
                        adxExcelAppEvents1.WindowResize += adxExcelAppEvents1_WindowResize;
                        adxExcelAppEvents1.WorkbookAfterSave += adxExcelAppEvents1_WorkbookAfterSave;
                        adxExcelAppEvents1.WorkbookOpen += adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave += adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate += adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate += adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.NORDATO)
                    {
                        // NORDATO, MS and BJ attach the same four base handlers when leaving
                        // DISABLED.
                        adxExcelAppEvents1.WorkbookOpen += adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave += adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate += adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate += adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.MS)
                    {
                        adxExcelAppEvents1.WorkbookOpen += adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave += adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate += adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate += adxExcelAppEvents1_WindowDeactivate;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.BJ)
                    {
                        adxExcelAppEvents1.WorkbookOpen += adxExcelAppEvents1_WorkbookOpen;
                        adxExcelAppEvents1.WorkbookBeforeSave += adxExcelAppEvents1_WorkbookBeforeSave;
                        adxExcelAppEvents1.WindowActivate += adxExcelAppEvents1_WindowActivate;
                        adxExcelAppEvents1.WindowDeactivate += adxExcelAppEvents1_WindowDeactivate;
                    }
                    break;
            }

            // The new mode is stored only after the handlers are rewired, so the next call works
            // out its difference from the handlers that are actually attached.
            mIntegration = newIntegrationType;
        }


        /// <summary>
        /// Reads the settings XML into a new SettingsRaw and PaneSettings and a forceCorrect flag.
        /// Each child of the root element named by mAttributeInternal is handled by its element
        /// name, in document order, and unknown names are skipped. Any exception is logged and not
        /// rethrown, so the outputs keep whatever was filled in before the failure.
        /// </summary>
        private void SettingsRawFromXML(string xmlSettings, out SettingsRaw settings, out PaneSettings paneSettings, out bool forceCorrectClassification)
        {
            // The out values are created before parsing, so the caller gets non-null objects even
            // when the XML is malformed or empty.
            settings = new SettingsRaw();
            paneSettings = new PaneSettings();
            forceCorrectClassification = false;

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.LoadXml(xmlSettings);
                
                // If the document has no element matching mAttributeInternal, SelectSingleNode
                // returns null. Reading ChildNodes then throws, the catch logs it, and the
                // defaults are left unchanged.
                foreach (System.Xml.XmlNode node in doc.SelectSingleNode(mAttributeInternal).ChildNodes)
                {
                    if (node.Name == "customPropName")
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
                    else if (node.Name == "scanningBarDelay")
                    {
                        int delay = 0;
                        // The delay goes straight into the mScanningBarDelay field rather than
                        // into settings. Text that is not a number leaves the field as it was.
                        if (int.TryParse(node.InnerText, out delay))
                        {
                            mScanningBarDelay = delay;
                        }

                    }
                    else if (node.Name == "forceCorrect")
                    {
                        // Only the element's presence counts, so its content is ignored. Leaving
                        // it out keeps the flag false.
                        forceCorrectClassification = true;
                    }
                    else if (node.Name == "adhoc")
                    {
                        CustomizationTopFromXml(node.ChildNodes, settings.adhoc);
                    }
                    else if (node.Name == "force")
                    {
                        CustomizationTopFromXml(node.ChildNodes, settings.forceUser);
                    }
                    else if (node.Name == "dlp")
                    {
                        CustomizationTopFromXml(node.ChildNodes, settings.dlpBased);
                    }
                    else if (node.Name == "wm")
                    {
                        WatermarkSettingsFromXML(node.ChildNodes, settings.watermark);
                    }
                    else if (node.Name == "pane")
                    {
                        // settings.userName is read now, so a userName element must come before
                        // pane in the XML. Otherwise the pane text is built from the userName
                        // value a new SettingsRaw starts with.
                        PaneSettingsFromXML(node.ChildNodes, paneSettings, settings.userName);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SettingsRawFromXML: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends runs and sets alignment and background on an existing HeaderFooterSettings. It
        /// then marks the object enabled, even when the element had no children. Runs are added to
        /// the list the object already holds, so repeated header or footer elements add to the same
        /// list.
        /// </summary>
        private void HeaderFooterSettingsFromXML(System.Xml.XmlNodeList hfNodes, HeaderFooterSettings hfSettings)
        {
            foreach (System.Xml.XmlNode node in hfNodes)
            {
                if (node.Name == "align")
                {
                    // An align value other than center, right or left leaves the alignment as it
                    // was.
                    switch (node.InnerText)
                    {
                        case "center":
                            hfSettings.alignment = ALIGNMENT.Center;
                            break;
                        case "right":
                            hfSettings.alignment = ALIGNMENT.Right;
                            break;
                        case "left":
                            hfSettings.alignment = ALIGNMENT.Left;
                            break;
                        default:
                            break;
                    }
                }
                else if (node.Name == "bkgd")
                {
                    hfSettings.bkColor = node.InnerText;
                }
                else if (node.Name == "r")
                {
                    Run run = new Run();
                    foreach (System.Xml.XmlNode runNode in node.ChildNodes)
                    {
                        if (runNode.Name == "text")
                        {
                            run.text_raw = runNode.InnerText;
                        }
                        else if (runNode.Name == "fontName")
                        {
                            run.fontName = runNode.InnerText;
                        }
                        else if (runNode.Name == "fontSize")
                        {
                            run.fontSize = runNode.InnerText;
                        }
                        else if (runNode.Name == "fontColor")
                        {
                            // Font colors are stored in upper case, so the same color written in a
                            // different case gives the same stored text.
                            run.fontColor = runNode.InnerText.ToUpper();
                        }
                        else if (runNode.Name == "b")
                        {
                            // b, i and u count only by their presence. Their content is ignored,
                            // and a flag can only be turned on.
                            run.bold = true;
                        }
                        else if (runNode.Name == "i")
                        {
                            run.italic = true;
                        }
                        else if (runNode.Name == "u")
                        {
                            run.underline = true;
                        }
                    }

                    List<Run> runs = hfSettings.runs;
                    // A run whose properties match the previous run, as PropsEqual judges them, is
                    // merged into it. For example, consecutive runs "Con" and "fidential" with the
                    // same font become one run "Confidential". A run with different properties
                    // starts a new entry.
                    if (runs.Count > 0 && runs[runs.Count - 1].PropsEqual(run))
                    {
                        runs[runs.Count - 1].text_raw = runs[runs.Count - 1].text_raw + run.text_raw;
                    }
                    else
                    {
                        runs.Add(run);
                    }
                }
            }
            hfSettings.enabled = true;
        }

        /// <summary>
        /// Copies the watermark fields from the wm element's children and then marks the watermark
        /// enabled. image, b and i count only by their presence.
        /// </summary>
        private void WatermarkSettingsFromXML(System.Xml.XmlNodeList wmNodes, WatermarkSettings wmSettings)
        {
            foreach (System.Xml.XmlNode node in wmNodes)
            {
                if (node.Name == "image")
                {
                    wmSettings.image = true;
                }
                else if (node.Name == "hash")
                {
                    wmSettings.imageHash = node.InnerText;
                }
                else if (node.Name == "file")
                {
                    wmSettings.imageFile = node.InnerText;
                }
                else if (node.Name == "width")
                {
                    int width = 0;
                    // Width, height, rotation and transparency use TryParse, so a value that is
                    // not an integer keeps the previous number and does not stop parsing.
                    if (int.TryParse(node.InnerText, out width))
                    {
                        wmSettings.imageWidth = width;
                    }
                }
                else if (node.Name == "height")
                {
                    int height = 0;
                    if (int.TryParse(node.InnerText, out height))
                    {
                        wmSettings.imageHeight = height;
                    }
                }
                else if (node.Name == "fontName")
                {
                    wmSettings.fontName = node.InnerText;
                }
                else if (node.Name == "fontSize")
                {
                    wmSettings.fontSize = node.InnerText;
                }
                else if (node.Name == "fontColor")
                {
                    wmSettings.fontColor = node.InnerText.ToUpper();
                }
                else if (node.Name == "b")
                {
                    wmSettings.bold = true;
                }
                else if (node.Name == "i")
                {
                    wmSettings.italic = true;
                }
                else if (node.Name == "rotation")
                {
                    int rotation = 0;
                    if (int.TryParse(node.InnerText, out rotation))
                    {
                        wmSettings.rotation = rotation;
                    }
                }
                else if (node.Name == "transparency")
                {
                    int transparency = 0;
                    if (int.TryParse(node.InnerText, out transparency))
                    {
                        wmSettings.transparency = transparency;
                    }
                }
                else if (node.Name == "text")
                {
                    wmSettings.text_raw = node.InnerText;
                }
            }
            wmSettings.enabled = true;
        }

        /// <summary>
        /// Fills one customization block (adhoc, force or dlp) and decides whether it is enabled
        /// for this application. With no appSelector, the block is enabled.
        /// </summary>
        private void CustomizationTopFromXml(System.Xml.XmlNodeList nodes, CustomizationTop customizationTop)
        {
            bool appsMatch = true;
            foreach (System.Xml.XmlNode node in nodes)
            {
                if (node.Name == "appSelector")
                {
                    // An appSelector enables the block only if one of its children is named "xl".
                    // A selector whose children have other names leaves appsMatch false.
                    appsMatch = false;
                    foreach (System.Xml.XmlNode app in node.ChildNodes)
                    {
                        if (app.Name == "xl")
                        {
                            appsMatch = true;
                            break;
                        }
                    }
                    if (!appsMatch)
                    {
                        // A failed selector stops the loop. Elements after it are never read, but
                        // elements before it have already been applied to the block.
                        break;
                    }
                }
                else if (node.Name == "eventReport")
                {
                    customizationTop.eventReport = true;
                }
                else if (node.Name == "hdr")
                {
                    HeaderFooterSettingsFromXML(node.ChildNodes, customizationTop.header);
                }
                else if (node.Name == "ftr")
                {
                    HeaderFooterSettingsFromXML(node.ChildNodes, customizationTop.footer);
                }
            }
            // The block is enabled or disabled by the selector result alone, not by whether it had
            // a header, a footer or eventReport.
            customizationTop.enabled = appsMatch;
        }

        /// <summary>
        /// Splits userName once and passes the parts to both the classified and the unclassified
        /// pane texts. Position changes only when a top element is present, and the pane is then
        /// marked enabled.
        /// </summary>
        private void PaneSettingsFromXML(System.Xml.XmlNodeList nodes, PaneSettings paneSettings, string userName)
        {
            string domain;
            string user;
            SplitUsernameIntoDomainAndUser(userName, out domain, out user);

            foreach (System.Xml.XmlNode node in nodes)
            {
                if (node.Name == "classified")
                {
                    PaneCustomizationFromXML(node.ChildNodes, paneSettings.ifClassified, domain, user);
                }
                else if (node.Name == "unclassified")
                {
                    PaneCustomizationFromXML(node.ChildNodes, paneSettings.ifUnclassified, domain, user);
                }
                else if (node.Name == "top")
                {
                    paneSettings.position = AddinExpress.XL.ADXExcelTaskPanePosition.Top;
                }
            }
            paneSettings.enabled = true;
        }

        /// <summary>
        /// Reads alignment, background and text runs for one pane state and then marks it enabled.
        /// Unlike header and footer runs, pane runs are never merged, so each r element adds its
        /// own entry.
        /// </summary>
        private void PaneCustomizationFromXML(System.Xml.XmlNodeList nodes, PaneCustomization paneCustomization, string domain, string user)
        {
            foreach (System.Xml.XmlNode node in nodes)
            {
                if (node.Name == "align")
                {
                    switch (node.InnerText)
                    {
                        case "center":
                            paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Center;
                            break;
                        case "right":
                            paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Right;
                            break;
                        case "left":
                            paneCustomization.alignment = System.Windows.Forms.HorizontalAlignment.Left;
                            break;
                        default:
                            break;
                    }
                }
                else if (node.Name == "bkgd")
                {
                    int bkColor;
                    // The color is read as hex after a leading '#' is removed. Color.FromArgb(int)
                    // takes alpha from the top byte. For example, "#FF336699" gives alpha 255, and
                    // "#336699" gives 0x00336699, so its alpha is 0. Text that is not valid hex
                    // leaves the color unchanged.
                    if (int.TryParse(node.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out bkColor))
                    {
                        paneCustomization.bkColor = System.Drawing.Color.FromArgb(bkColor);
                    }
                }
                else if (node.Name == "r")
                {
                    RunPane run = new RunPane();
                    foreach (System.Xml.XmlNode runNode in node.ChildNodes)
                    {
                        if (runNode.Name == "text")
                        {
                            run.text_raw = runNode.InnerText;
                        }
                        else if (runNode.Name == "fontName")
                        {
                            run.fontName = runNode.InnerText;
                        }
                        else if (runNode.Name == "fontSize")
                        {
                            int fontSize;
                            if (int.TryParse(runNode.InnerText, out fontSize))
                            {
                                run.fontSize = fontSize;
                            }
                        }
                        else if (runNode.Name == "fontColor")
                        {
                            int fontColor;
                            // The font color is kept as the parsed int with the same '#'-trimmed
                            // hex rule, not as a Color.
                            if (int.TryParse(runNode.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out fontColor))
                            {
                                run.fontColor = fontColor;
                            }
                        }
                        else if (runNode.Name == "b")
                        {
                            run.bold = true;
                        }
                        else if (runNode.Name == "i")
                        {
                            run.italic = true;
                        }
                        else if (runNode.Name == "u")
                        {
                            run.underline = true;
                        }
                    }

                    // The placeholders are replaced in each run's text after all of that run's
                    // child elements are read, using the domain and user split from the settings
                    // userName.
                    run.text_raw = run.text_raw.Replace(DOMAIN_OR_COMPUTER, domain);
                    run.text_raw = run.text_raw.Replace(USER_NAME, user);

                    paneCustomization.runs.Add(run);
                }
            }
            paneCustomization.enabled = true;
        }

        /// <summary>
        /// Builds a ClassificationConfig from XML whose root element must be ClassificationCfg.
        /// Flag elements count only by their presence, and values and labels are kept in document
        /// order. Errors are logged, and the partly filled config is still returned, so the result
        /// is never null.
        /// </summary>
        private ClassificationConfig ClassificationCfgFromXML(string classificationCfgXml)
        {
            ClassificationConfig classificationCfg = new ClassificationConfig();

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                // LoadXml throws on malformed text. The catch below then returns a config that
                // still has all its defaults.
                doc.LoadXml(classificationCfgXml);

                //we assume here that the head of the xml is "ClassificationCfg"
                foreach (System.Xml.XmlNode node in doc.SelectSingleNode("ClassificationCfg").ChildNodes)
                {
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
                        ClassificationValue value = ClassificationValueFromXml(node);
                        // mainLabelValues keeps document order, and FindMSIPLabel tests properties
                        // against the values in this order.
                        classificationCfg.mainLabelValues.Add(value);
                    }
                    else if (node.Name == "AddLabels")
                    {
                        // Each Label element becomes a ClassificationLabel with a name and its own
                        // value list. Children of AddLabels with other names are skipped.
                        foreach (System.Xml.XmlNode node1 in node.ChildNodes)
                        {
                            if (node1.Name == "Label")
                            {
                                ClassificationLabel label = new ClassificationLabel();
                                foreach (System.Xml.XmlNode node2 in node1.ChildNodes)
                                {
                                    if (node2.Name == "Name")
                                    {
                                        label.name = node2.InnerText;
                                    }
                                    else if (node2.Name == "Values")
                                    {
                                        foreach (System.Xml.XmlNode node3 in node2.ChildNodes)
                                        {
                                            if (node3.Name == "value")
                                            {
                                                ClassificationValue value1 = ClassificationValueFromXml(node3);
                                                label.values.Add(value1);
                                            }
                                        }
                                    }
                                }
                                // A label is added even if it had no Name or no Values child, so
                                // entries can have an empty name or an empty value list.
                                classificationCfg.additionalLabels.Add(label);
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
        /// Builds one ClassificationValue from a value element's children: name, text, color, id
        /// and a list of first/second mapping pairs. Unknown children are skipped.
        /// </summary>
        private ClassificationValue ClassificationValueFromXml(System.Xml.XmlNode valuesNode)
        {
            ClassificationValue cValue = new ClassificationValue();

            foreach (System.Xml.XmlNode classNode in valuesNode.ChildNodes)
            {
                if (classNode.Name == "name")
                {
                    cValue.name = classNode.InnerText;
                }
                else if (classNode.Name == "text")
                {
                    cValue.text = classNode.InnerText;
                }
                else if (classNode.Name == "color")
                {
                    cValue.colors.HEX = classNode.InnerText.ToUpper();
                    int clr;
                    // The color is upper-cased and then parsed as plain hex, with no '#' trimming.
                    // For example, "ff0000" becomes "FF0000", which parses to 0x00FF0000 and gives
                    // alpha 0 and red 255. "#FF0000" does not parse and takes the else branch.
                    if (int.TryParse(cValue.colors.HEX, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out clr))
                    {
                        cValue.colors.ARGB = System.Drawing.Color.FromArgb(clr);
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, "ERROR: ClassificationValueFromXml: incorrect hex color '" + cValue.colors.HEX + "', using default color");
                        // On a parse failure the HEX text is cleared, so the bad value is not
                        // kept, and ARGB keeps whatever value it already had.
                        cValue.colors.HEX = string.Empty;
                    }
                }
                else if (classNode.Name == "id")
                {
                    cValue.id = classNode.InnerText;
                }
                else if (classNode.Name == "mapping")
                {
                    // Each elem becomes one DependentValue, added in document order. A missing
                    // first or second is left at its default.
                    foreach (System.Xml.XmlNode classNode1 in classNode.ChildNodes)
                    {
                        if (classNode1.Name == "elem")
                        {
                            DependentValue dValue = new DependentValue();
                            foreach (System.Xml.XmlNode classNode2 in classNode1.ChildNodes)
                            {
                                if (classNode2.Name == "first")
                                {
                                    dValue.first = classNode2.InnerText;
                                }
                                else if (classNode2.Name == "second")
                                {
                                    dValue.second = classNode2.InnerText;
                                }
                            }
                            cValue.mapping.Add(dValue);
                        }
                    }
                }
            }

            return cValue;
        }
    }
}

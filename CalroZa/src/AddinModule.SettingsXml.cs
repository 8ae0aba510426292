/*
 * Reads classification settings from an XML string into settings objects, finds a presentation's
 * sensitivity label in its custom document properties, and switches which PowerPoint and ribbon
 * event handlers are attached for the chosen integration mode. SettingsRawFromXML walks the
 * top-level elements and hands each section to a helper. The adhoc, force and dlp sections go
 * through CustomizationTopFromXml, which calls HeaderFooterSettingsFromXML for header and footer;
 * wm goes to WatermarkSettingsFromXML; pane goes to PaneSettingsFromXML, which calls
 * PaneCustomizationFromXML for the classified and unclassified layouts. IsMislabeledMSIP takes the
 * configuration under mSettingsLock and passes its main label values to FindMSIPLabel.
 * SetFunctionality compares the new mode with mIntegration, which holds the mode whose hooks are
 * attached now.
 */
using System;
using System.Collections.Generic;
using AddinExpress.MSO;
using AddinExpress.PP;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System.Drawing;
using System.Net.Http;
using System.Xml;

namespace CalroZa
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Scans the presentation's custom document properties for names built as "MSIP_Label_" +
        /// id + "_Name" and "MSIP_Label_" + id + "_SetDate" for each configured value, so for id
        /// "abc" it looks for MSIP_Label_abc_Name and MSIP_Label_abc_SetDate. A name match stores
        /// the config entry and the property's value, and a SetDate match stores the date text. The
        /// returned object is never null, and IsMislabeledMSIP tests its valueFromConfig for null
        /// to detect that no label was found.
        /// </summary>
        private MSIPLabel FindMSIPLabel(Presentation doc, List<ClassificationValue> valuesFromConfig)
        {
            MSIPLabel label = new MSIPLabel();
            // Declared outside the try so the finally can release the COM object even when reading
            // it throws.
            DocumentProperties docProps = null;

            try
            {
                // The as cast gives null instead of throwing when the property collection is not a
                // DocumentProperties; the empty label is returned then, and the finally runs with
                // nothing to release.
                docProps = doc.CustomDocumentProperties as DocumentProperties;
                if(docProps == null)
                {
                    return label;
                }

                bool propertyLabelNameFound = false;
                bool propertyLabelSetDateFound = false;

                // COM collections are indexed from 1, so the loop runs from 1 to Count inclusive;
                // a presentation with no custom properties skips the loop entirely.
                for (int i = 1; i <= docProps.Count; i++)
                {
                    DocumentProperty prop = null;
                    try
                    {
                        // Each property is a separate COM object, so the inner finally releases it
                        // on every pass rather than holding references until the whole scan ends.
                        prop = docProps[i];

                        foreach (ClassificationValue config in valuesFromConfig)
                        {
                            if (!propertyLabelNameFound && prop.Name == "MSIP_Label_" + config.id + "_Name")
                            {
                                label.valueFromConfig = config;
                                // The value is turned into text with ToString; if that throws for
                                // a property, the inner catch logs it and the scan moves on to the
                                // next property.
                                label.valueFromCustomProps = prop.Value.ToString();
                            }

                            if (!propertyLabelSetDateFound && prop.Name == "MSIP_Label_" + config.id + "_SetDate")
                            {
                                label.setDate = prop.Value.ToString();
                            }

                            if (propertyLabelNameFound && propertyLabelSetDateFound)
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex0)
                    {
                        // An error on one property is logged with the "-0" tag and the scan
                        // continues, so one unreadable property does not lose a label found in
                        // another.
                        WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-0: " + ex0.Message);
                    }
                    finally
                    {
                        if (prop != null)
                        {
                            Marshal.ReleaseComObject(prop);
                        }

                        prop = null;
                    }

                    if (propertyLabelNameFound && propertyLabelSetDateFound)
                    {
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // The "-1" tag marks failures outside the per-property handling, such as reading
                // Count; whatever was already filled into label is still returned.
                WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-1: " + ex.Message);
            }
            finally
            {
                if (docProps != null)
                {
                    Marshal.ReleaseComObject(docProps);
                }
            }

            return label;
        }

        /// <summary>
        /// Returns true with mislabelReason set to "Unclassified" when no configured main label is
        /// found in the presentation. Otherwise it returns false after setting the label text,
        /// appending the label id to labels and copying the set date into timestamp.
        /// </summary>
        private bool IsMislabeledMSIP(Presentation doc, ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string timestamp, ref string mislabelReason)
        {
            ClassificationConfig classificationCfg = null;
            // Only the reference is copied under the lock, so a later assignment to
            // mClassificationCfg during the property scan does not affect this call.
            lock (mSettingsLock)
            {
                classificationCfg = mClassificationCfg;
            }

            MSIPLabel label = FindMSIPLabel(doc, classificationCfg.mainLabelValues);
            if(label.valueFromConfig == null)
            {
                // unclassified
                mislabelReason = "Unclassified";
                return true;
            }
            
            labelTextToShow = label.valueFromConfig.text;
            // The id is appended rather than replacing the list, so a caller that passes a
            // non-empty list gets the label added after its existing entries.
            labels.Add(label.valueFromConfig.id);
            timestamp = label.setDate;
            return false;
        }

        /// <summary>
        /// Moves the event hooks from the current integration mode to the new one by adding or
        /// removing only the difference. ELVEDOR uses the ribbon handlers, NewPresentation,
        /// PresentationBeforeClose and CommandBarsUpdate, plus the four shared handlers: open,
        /// window activate, window deactivate and before save. NORDATO, BJ and MS use only the four
        /// shared handlers. DISABLED uses none. Each handler is therefore attached at most once. A
        /// new mode needs a case here and a matching branch in every other case.
        /// </summary>
        private void SetFunctionality(INTEGRATION_TYPE newIntegrationType)
        {
            // Returning early when the mode is unchanged keeps the += branches from attaching a
            // handler a second time, which would make it run twice per event.
            if(newIntegrationType == mIntegration)
            {
                return;
            }

            // The switch is on the mode currently hooked, and each case adds or removes only what
            // differs for the target. For example, DISABLED to ELVEDOR attaches all ten handlers,
            // while ELVEDOR to NORDATO removes the six ELVEDOR-only handlers and keeps the four
            // shared ones.
            switch (mIntegration)
            {
                case INTEGRATION_TYPE.ELVEDOR:
                    adxRibbonGroup1.PropertyChanging -= adxRibbonGroup1_PropertyChanging;
                    adxRibbonMenu1.OnCreate -= adxRibbonMenu1_OnCreate;
                    adxRibbonMenu1.PropertyChanging -= adxRibbonMenu1_PropertyChanging;
                    adxPowerPointAppEvents1.NewPresentation -= adxPowerPointAppEvents1_NewPresentation;
                    adxPowerPointAppEvents1.PresentationBeforeClose -= adxPowerPointAppEvents1_PresentationBeforeClose;
                    adxPowerPointAppEvents1.CommandBarsUpdate -= adxPowerPointAppEvents1_CommandBarsUpdate;

                    // The shared handlers stay attached when moving to NORDATO, BJ or MS, because
                    // those modes also use them.
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxPowerPointAppEvents1.PresentationOpen -= adxPowerPointAppEvents1_PresentationOpen;
                        adxPowerPointAppEvents1.WindowActivate -= adxPowerPointAppEvents1_WindowActivate;
                        adxPowerPointAppEvents1.WindowDeactivate -= adxPowerPointAppEvents1_WindowDeactivate;
                        adxPowerPointAppEvents1.PresentationBeforeSave -= adxPowerPointAppEvents1_PresentationBeforeSave;
                    }
                    break;

                case INTEGRATION_TYPE.NORDATO:
                    // Moving between NORDATO, BJ and MS needs no change, since all three use the
                    // same four handlers.
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxPowerPointAppEvents1.PresentationOpen -= adxPowerPointAppEvents1_PresentationOpen;
                        adxPowerPointAppEvents1.WindowActivate -= adxPowerPointAppEvents1_WindowActivate;
                        adxPowerPointAppEvents1.WindowDeactivate -= adxPowerPointAppEvents1_WindowDeactivate;
                        adxPowerPointAppEvents1.PresentationBeforeSave -= adxPowerPointAppEvents1_PresentationBeforeSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        // From NORDATO to ELVEDOR only the six ELVEDOR-only handlers are added,
                        // because the four shared ones are already attached.
                        adxRibbonGroup1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
                        adxRibbonMenu1.OnCreate += new ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
                        adxRibbonMenu1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
                        adxPowerPointAppEvents1.NewPresentation += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_NewPresentation);
                        adxPowerPointAppEvents1.PresentationBeforeClose += new ADXPowerPointPresentationBeforeClose_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeClose);
                        adxPowerPointAppEvents1.CommandBarsUpdate += new EventHandler(this.adxPowerPointAppEvents1_CommandBarsUpdate);
                    }
                    break;

                // BJ follows the same pattern as NORDATO. Moving to DISABLED removes the shared
                // handlers, moving to ELVEDOR adds the ELVEDOR-only ones, and moving to NORDATO or
                // MS changes nothing.
                case INTEGRATION_TYPE.BJ:
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxPowerPointAppEvents1.PresentationOpen -= adxPowerPointAppEvents1_PresentationOpen;
                        adxPowerPointAppEvents1.WindowActivate -= adxPowerPointAppEvents1_WindowActivate;
                        adxPowerPointAppEvents1.WindowDeactivate -= adxPowerPointAppEvents1_WindowDeactivate;
                        adxPowerPointAppEvents1.PresentationBeforeSave -= adxPowerPointAppEvents1_PresentationBeforeSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
                        adxRibbonMenu1.OnCreate += new ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
                        adxRibbonMenu1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
                        adxPowerPointAppEvents1.NewPresentation += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_NewPresentation);
                        adxPowerPointAppEvents1.PresentationBeforeClose += new ADXPowerPointPresentationBeforeClose_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeClose);
                        adxPowerPointAppEvents1.CommandBarsUpdate += new EventHandler(this.adxPowerPointAppEvents1_CommandBarsUpdate);
                    }
                    break;

                // MS handles transitions exactly as NORDATO and BJ do.
                case INTEGRATION_TYPE.MS:
                    if (newIntegrationType == INTEGRATION_TYPE.DISABLED)
                    {
                        adxPowerPointAppEvents1.PresentationOpen -= adxPowerPointAppEvents1_PresentationOpen;
                        adxPowerPointAppEvents1.WindowActivate -= adxPowerPointAppEvents1_WindowActivate;
                        adxPowerPointAppEvents1.WindowDeactivate -= adxPowerPointAppEvents1_WindowDeactivate;
                        adxPowerPointAppEvents1.PresentationBeforeSave -= adxPowerPointAppEvents1_PresentationBeforeSave;
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
                        adxRibbonMenu1.OnCreate += new ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
                        adxRibbonMenu1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
                        adxPowerPointAppEvents1.NewPresentation += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_NewPresentation);
                        adxPowerPointAppEvents1.PresentationBeforeClose += new ADXPowerPointPresentationBeforeClose_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeClose);
                        adxPowerPointAppEvents1.CommandBarsUpdate += new EventHandler(this.adxPowerPointAppEvents1_CommandBarsUpdate);
                    }
                    break;

                // In DISABLED nothing is attached, so every handler the target mode needs must be
                // added here; NORDATO, MS and BJ each get the same four shared handlers.
                case INTEGRATION_TYPE.DISABLED:
                    if (newIntegrationType == INTEGRATION_TYPE.ELVEDOR)
                    {
                        adxRibbonGroup1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
                        adxRibbonMenu1.OnCreate += new ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
                        adxRibbonMenu1.PropertyChanging += new ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
                        adxPowerPointAppEvents1.NewPresentation += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_NewPresentation);
                        adxPowerPointAppEvents1.PresentationBeforeClose += new ADXPowerPointPresentationBeforeClose_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeClose);
                        adxPowerPointAppEvents1.CommandBarsUpdate += new EventHandler(this.adxPowerPointAppEvents1_CommandBarsUpdate);
                        // ELVEDOR also needs the four shared handlers, which are absent in
                        // DISABLED, so they are added along with the six ELVEDOR-only ones.
                        adxPowerPointAppEvents1.PresentationOpen += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationOpen);
                        adxPowerPointAppEvents1.WindowActivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowActivate);
                        adxPowerPointAppEvents1.WindowDeactivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowDeactivate);
                        adxPowerPointAppEvents1.PresentationBeforeSave += new ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeSave);
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.NORDATO)
                    {
                        adxPowerPointAppEvents1.PresentationOpen += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationOpen);
                        adxPowerPointAppEvents1.WindowActivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowActivate);
                        adxPowerPointAppEvents1.WindowDeactivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowDeactivate);
                        adxPowerPointAppEvents1.PresentationBeforeSave += new ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeSave);

                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.MS)
                    {
                        adxPowerPointAppEvents1.PresentationOpen += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationOpen);
                        adxPowerPointAppEvents1.WindowActivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowActivate);
                        adxPowerPointAppEvents1.WindowDeactivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowDeactivate);
                        adxPowerPointAppEvents1.PresentationBeforeSave += new ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeSave);
                    }
                    else if (newIntegrationType == INTEGRATION_TYPE.BJ)
                    {
                        adxPowerPointAppEvents1.PresentationOpen += new ADXHostActiveObject_EventHandler(this.adxPowerPointAppEvents1_PresentationOpen);
                        adxPowerPointAppEvents1.WindowActivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowActivate);
                        adxPowerPointAppEvents1.WindowDeactivate += new ADXHostWindow_EventHandler(this.adxPowerPointAppEvents1_WindowDeactivate);
                        adxPowerPointAppEvents1.PresentationBeforeSave += new ADXHostBeforeAction_EventHandler(this.adxPowerPointAppEvents1_PresentationBeforeSave);
                    }
                    break;
            }

            // Assigned only after the handler changes, because the switch above must see the old
            // mode to know what is attached. Updating it earlier would make the next call compute
            // the difference from the wrong starting point.
            mIntegration = newIntegrationType;
        }

        /// <summary>
        /// The out values are reset before parsing, so the caller gets a blank SettingsRaw, a blank
        /// PaneSettings and false when the XML fails to load. A failure partway through leaves the
        /// sections read so far filled and the rest at their defaults, and the exception is logged
        /// rather than thrown.
        /// </summary>
        private void SettingsRawFromXML(string xmlSettings, out SettingsRaw settings, out PaneSettings paneSettings, out bool forceCorrectClassification)
        {
            settings = new SettingsRaw();
            paneSettings = new PaneSettings();
            forceCorrectClassification = false;

            XmlDocument doc = new XmlDocument();
            // A null XmlResolver keeps LoadXml from fetching external DTDs or entities named in
            // the XML.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xmlSettings);

                // mAttributeInternal is used as an XPath expression for the settings root. If
                // nothing matches, SelectSingleNode returns null, reading ChildNodes throws, and
                // the catch logs it, leaving all outputs at their defaults.
                XmlNode configNode = doc.SelectSingleNode(mAttributeInternal);
                // Elements are matched by exact, case-sensitive name, and unknown names are
                // skipped. A repeated element is processed again, so a later userName or
                // customPropName replaces an earlier one.
                foreach (XmlNode childNode in configNode.ChildNodes)
                {
                    if (childNode.Name == "customPropName")
                    {
                        settings.customPropName = childNode.InnerText;
                    }
                    else if (childNode.Name == "userName")
                    {
                        settings.userName = childNode.InnerText;
                    }
                    else if (childNode.Name == "computerName")
                    {
                        settings.computerName = childNode.InnerText;
                    }
                    else if (childNode.Name == "scanningBarDelay")
                    {
                        int delay;
                        if (int.TryParse(childNode.InnerText, out delay))
                        {
                            // The delay goes straight into the mScanningBarDelay field, not into
                            // settings. "250" sets 250, while "fast" or an empty element leaves
                            // the previous delay unchanged.
                            mScanningBarDelay = delay;
                        }
                    }
                    else if (childNode.Name == "forceCorrect")
                    {
                        // Only the element's presence counts; its content is not read.
                        forceCorrectClassification = true;
                    }
                    else if (childNode.Name == "adhoc")
                    {
                        // adhoc, force and dlp share one parser and differ only in which
                        // CustomizationTop of settings they fill.
                        CustomizationTopFromXml(childNode.ChildNodes, settings.adhoc);
                    }
                    else if (childNode.Name == "force")
                    {
                        CustomizationTopFromXml(childNode.ChildNodes, settings.forceUser);
                    }
                    else if (childNode.Name == "dlp")
                    {
                        CustomizationTopFromXml(childNode.ChildNodes, settings.dlpBased);
                    }
                    else if (childNode.Name == "wm")
                    {
                        WatermarkSettingsFromXML(childNode.ChildNodes, settings.watermark);
                    }
                    else if (childNode.Name == "pane")
                    {
                        // settings.userName is read at this point, so the userName element must
                        // come before pane in the XML. If pane comes first, placeholders in pane
                        // text are replaced using whatever userName holds at that moment.
                        PaneSettingsFromXML(childNode.ChildNodes, paneSettings, settings.userName);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SettingsRawFromXML: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the align, bkgd and r children into header or footer settings. After the loop the
        /// section is marked enabled even when no child matched, so an empty hdr element still
        /// turns the header on.
        /// </summary>
        private void HeaderFooterSettingsFromXML(XmlNodeList hfNodes, HeaderFooterSettings hfSettings)
        {
            foreach (XmlNode hfChildNode in hfNodes)
            {
                if (hfChildNode.Name == "align")
                {
                    // Only the three lowercase words are recognised; any other text leaves
                    // alignment at its previous value.
                    switch (hfChildNode.InnerText)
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
                    }
                }
                else if (hfChildNode.Name == "bkgd")
                {
                    // The background is kept as the raw string here, whereas pane backgrounds are
                    // parsed to a Color.
                    hfSettings.bkColor = hfChildNode.InnerText;
                }
                else if (hfChildNode.Name == "r")
                {
                    // Text, font and style values come from the children of r. The b, i and u
                    // elements count by presence alone, and a fontSize that is not an integer
                    // leaves the Run's default size.
                    Run r = new Run();

                    foreach (XmlNode rChildNode in hfChildNode.ChildNodes)
                    {
                        if (rChildNode.Name == "text")
                        {
                            r.text_raw = rChildNode.InnerText;
                        }
                        else if (rChildNode.Name == "fontName")
                        {
                            r.fontName = rChildNode.InnerText;
                        }
                        else if (rChildNode.Name == "fontSize")
                        {
                            int size;
                            if (int.TryParse(rChildNode.InnerText, out size))
                            {
                                r.fontSize = size;
                            }
                        }
                        else if (rChildNode.Name == "fontColor")
                        {
                            r.fontColor = ColorHexStrToInt(rChildNode.InnerText);
                        }
                        else if (rChildNode.Name == "b")
                        {
                            r.bold = MsoTriState.msoTrue;
                        }
                        else if (rChildNode.Name == "i")
                        {
                            r.italic = MsoTriState.msoTrue;
                        }
                        else if (rChildNode.Name == "u")
                        {
                            r.underline = MsoTriState.msoTrue;
                        }
                    }

                    List<Run> runs = hfSettings.runs;
                    // A run whose properties equal those of the last stored run, as judged by
                    // PropsEqual, is merged into it by appending its text. Runs "Con" and
                    // "fidential" with the same font end up as one run "Confidential", while a run
                    // with different properties becomes a new entry. Header and footer text is
                    // stored raw, with no placeholder replacement here.
                    if (runs.Count > 0 && runs[runs.Count - 1].PropsEqual(r))
                    {
                        runs[runs.Count - 1].text_raw += r.text_raw;
                    }
                    else
                    {
                        hfSettings.runs.Add(r);
                    }
                }
            }

            hfSettings.enabled = true;
        }

        /// <summary>
        /// Copies watermark elements into wmSettings. image, b and i count by presence; hash, file,
        /// fontName and text are stored as raw strings; width, height, fontSize, rotation and
        /// transparency are stored as integers. A numeric element whose text does not parse leaves
        /// its field as it was. The watermark is marked enabled after the loop even when no element
        /// matched.
        /// </summary>
        private void WatermarkSettingsFromXML(XmlNodeList wmNodes, WatermarkSettings wmSettings)
        {
            foreach (XmlNode wmChildNode in wmNodes)
            {
                if (wmChildNode.Name == "image")
                {
                    wmSettings.image = true;
                }
                else if (wmChildNode.Name == "hash")
                {
                    wmSettings.imageHash = wmChildNode.InnerText;
                }
                else if (wmChildNode.Name == "file")
                {
                    wmSettings.imageFile = wmChildNode.InnerText;
                }
                else if (wmChildNode.Name == "width")
                {
                    int width;
                    if (int.TryParse(wmChildNode.InnerText, out width))
                    {
                        wmSettings.imageWidth = width;
                    }
                }
                else if (wmChildNode.Name == "height")
                {
                    int height;
                    if (int.TryParse(wmChildNode.InnerText, out height))
                    {
                        wmSettings.imageHeight = height;
                    }
                }
                else if (wmChildNode.Name == "fontName")
                {
                    wmSettings.fontName = wmChildNode.InnerText;
                }
                else if (wmChildNode.Name == "fontSize")
                {
                    int size;
                    if (int.TryParse(wmChildNode.InnerText, out size))
                    {
                        wmSettings.fontSize = size;
                    }
                }
                else if (wmChildNode.Name == "fontColor")
                {
                    // Header, footer and watermark colors go through ColorHexStrToInt, while pane
                    // run colors are parsed inline with int.TryParse.
                    wmSettings.fontColor = ColorHexStrToInt(wmChildNode.InnerText);
                }
                else if (wmChildNode.Name == "b")
                {
                    wmSettings.bold = MsoTriState.msoTrue;
                }
                else if (wmChildNode.Name == "i")
                {
                    wmSettings.italic = MsoTriState.msoTrue;
                }
                else if (wmChildNode.Name == "rotation")
                {
                    int rotation;
                    if (int.TryParse(wmChildNode.InnerText, out rotation))
                    {
                        wmSettings.rotation = rotation;
                    }
                }
                else if (wmChildNode.Name == "transparency")
                {
                    int transparency;
                    if (int.TryParse(wmChildNode.InnerText, out transparency))
                    {
                        wmSettings.transparency = transparency;
                    }
                }
                else if (wmChildNode.Name == "text")
                {
                    wmSettings.text_raw = wmChildNode.InnerText;
                }
            }

            wmSettings.enabled = true;
        }

        /// <summary>
        /// Fills one customization block and sets its enabled flag from the appSelector element.
        /// With no appSelector the block is enabled, and an appSelector with a pp child keeps it
        /// enabled. An appSelector without a pp child disables the block and stops the loop, so
        /// elements after it are not read, while those before it stay stored in customizationTop.
        /// </summary>
        private void CustomizationTopFromXml(XmlNodeList nodes, CustomizationTop customizationTop)
        {
            bool locApplies = true;
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "appSelector")
                {
                    locApplies = false;
                    foreach (XmlNode appSelectorChild in childNode.ChildNodes)
                    {
                        if (appSelectorChild.Name == "pp")
                        {
                            locApplies = true;
                            // This break leaves only the inner loop; the outer loop goes on to the
                            // next element.
                            break;
                        }
                    }

                    if (!locApplies)
                    {
                        break;
                    }
                }
                else if (childNode.Name == "eventReport")
                {
                    customizationTop.eventReport = true;
                }
                else if (childNode.Name == "hdr")
                {
                    HeaderFooterSettingsFromXML(childNode.ChildNodes, customizationTop.header);
                }
                else if (childNode.Name == "ftr")
                {
                    HeaderFooterSettingsFromXML(childNode.ChildNodes, customizationTop.footer);
                }
            }

            customizationTop.enabled = locApplies;
        }

        /// <summary>
        /// Splits userName once through SplitUsernameIntoDomainAndUser and passes both parts to the
        /// classified and unclassified layouts for placeholder replacement in their run text.
        /// position changes only when a top element appears and otherwise keeps the PaneSettings
        /// default. The pane is marked enabled after the loop.
        /// </summary>
        private void PaneSettingsFromXML(XmlNodeList nodes, PaneSettings paneSettings, string userName)
        {
            string domain;
            string user;
            SplitUsernameIntoDomainAndUser(userName, out domain, out user);
            
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "classified")
                {
                    PaneCustomizationFromXML(childNode.ChildNodes, paneSettings.ifClassified, domain, user);
                }
                else if (childNode.Name == "unclassified")
                {
                    PaneCustomizationFromXML(childNode.ChildNodes, paneSettings.ifUnclassified, domain, user);
                }
                else if (childNode.Name == "top")
                {
                    paneSettings.position = ADXPowerPointTaskPanePosition.Top;
                }
            }

            paneSettings.enabled = true;
        }

        /// <summary>
        /// Reads one pane layout from its align, bkgd and r children. Unlike header runs, pane runs
        /// are appended one by one without merging, and placeholders in their text are replaced at
        /// parse time.
        /// </summary>
        private void PaneCustomizationFromXML(XmlNodeList nodes, PaneCustomization paneCustomization, string domain, string user)
        {
            foreach (XmlNode childNode in nodes)
            {
                if (childNode.Name == "align")
                {
                    // Only the three lowercase words are recognised; any other text leaves the
                    // alignment unchanged.
                    switch (childNode.InnerText)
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
                    }
                }
                else if (childNode.Name == "bkgd")
                {
                    int colorNum;
                    // The text is read as hexadecimal after any leading '#' characters are
                    // removed, and Color.FromArgb takes alpha from the top byte. "#336699" gives
                    // 0x00336699, whose alpha is zero, while "#FF336699" gives alpha 255. Text
                    // that is not valid hex leaves bkColor unchanged.
                    if (int.TryParse(childNode.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out colorNum))
                    {
                        paneCustomization.bkColor = Color.FromArgb(colorNum);
                    }
                }
                else if (childNode.Name == "r")
                {
                    Run r = new Run();

                    foreach (XmlNode rChildNode in childNode.ChildNodes)
                    {
                        if (rChildNode.Name == "text")
                        {
                            r.text_raw = rChildNode.InnerText;
                        }
                        else if (rChildNode.Name == "fontName")
                        {
                            r.fontName = rChildNode.InnerText;
                        }
                        else if (rChildNode.Name == "fontSize")
                        {
                            int size;
                            if (int.TryParse(rChildNode.InnerText, out size))
                            {
                                r.fontSize = size;
                            }
                        }
                        else if (rChildNode.Name == "fontColor")
                        {
                            int color;
                            // This uses the same hex parsing as bkgd. "#FF0000" becomes 16711680,
                            // stored as a plain int, and invalid text leaves the Run's default
                            // color.
                            if (int.TryParse(rChildNode.InnerText.TrimStart('#'), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out color))
                            {
                                r.fontColor = color;
                            }
                        }
                        else if (rChildNode.Name == "b")
                        {
                            r.bold = MsoTriState.msoTrue;
                        }
                        else if (rChildNode.Name == "i")
                        {
                            r.italic = MsoTriState.msoTrue;
                        }
                        else if (rChildNode.Name == "u")
                        {
                            r.underline = MsoTriState.msoTrue;
                        }
                    }

                    // The placeholders held in DOMAIN_OR_COMPUTER and USER_NAME are replaced with
                    // the domain and user parts split from userName in PaneSettingsFromXML.
                    r.text_raw = r.text_raw.Replace(DOMAIN_OR_COMPUTER, domain);
                    r.text_raw = r.text_raw.Replace(USER_NAME, user);
                    paneCustomization.runs.Add(r);
                }
            }

            // The layout is marked enabled after the loop even when no child matched, so an empty
            // classified or unclassified element still enables that layout.
            paneCustomization.enabled = true;
        }
    }
}

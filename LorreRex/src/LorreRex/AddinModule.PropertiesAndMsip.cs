/*
 * Keeps classification metadata on a Word document in step with the add-in's settings: it writes
 * or clears a fixed group of custom document properties and a "ClassificationData:<name:value>"
 * tag in the built-in Keywords property, marking the document unsaved whenever a custom property
 * helper reports a change. It also builds a ribbon menu from the configured item names, each item
 * opening onto the same four fixed buttons. Window and print-watermark details go to a service on
 * localhost over HTTPS as multipart posts, with a certificate callback tied to the configured
 * port. MSIP label properties are read to decide whether a document carries a configured main
 * label. Every COM object fetched here is released in a finally block, and shared configuration is
 * read under mSettingsLock.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using AddinExpress.WD;
using LorreRex;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;

using System.Net;
using System.Net.Http;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text;
using System.Xml.Serialization;
using System.Drawing;

namespace LorreRex
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Writes the current classification into the document's custom properties, one
        /// ProcessCustomProperty call per property; each call that returns true sets Saved to false
        /// so Word treats the document as changed. An exception is logged, and the properties after
        /// the failing call are then left unprocessed.
        /// </summary>
        private void SetCustomProperties(
            Microsoft.Office.Interop.Word.Document doc, string oldAttrName, Settings settings)
        {
            if (doc == null)
            {
                return;
            }

            DocumentProperties docProps = null;
            try
            {
                docProps = doc.CustomDocumentProperties as DocumentProperties;

                // An empty old name falls back to mAttributeInternal, the same default
                // DeleteCustomProperties uses.
                if (oldAttrName.Length == 0)
                {
                    oldAttrName = mAttributeInternal;
                }

                // The old label property is cleared only when its name differs from the new one,
                // so renaming from "A" to "B" clears "A" before setting "B", while an unchanged
                // name skips the clear. The empty value with false is the same pair
                // DeleteCustomProperties passes for every property it clears.
                if (settings.customPropName != oldAttrName &&
                    ProcessCustomProperty(docProps, oldAttrName, String.Empty, false))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, settings.customPropName, settings.propValue, true))
                {
                    doc.Saved = false;
                }

                // The four audit properties follow the same pattern, with each ...ShouldBe flag
                // supplying the fourth argument in place of the constant true used for the label
                // property.
                if (ProcessCustomProperty(docProps, ClassifiedBy, settings.userName, ClassifiedByShouldBe))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationHost, settings.computerName, ClassificationHostShouldBe))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationDate, settings.timestamp, ClassificationDateShouldBe))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationGUID, settings.guid, ClassificationGUIDShouldBe))
                {
                    doc.Saved = false;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetCustomProperties: " + ex.Message);
            }
            finally
            {
                // The as cast can leave docProps null, so the release is guarded.
                if (docProps != null)
                {
                    Marshal.ReleaseComObject(docProps);
                }
            }
        }

        /// <summary>
        /// Clears the label property and the four audit properties (classified-by, host, date and
        /// GUID) by passing an empty value with false for each, marking the document unsaved for
        /// every call that reports a change.
        /// </summary>
        private void DeleteCustomProperties(
            Microsoft.Office.Interop.Word.Document doc, string labelName)
        {
            if (doc == null)
            {
                return;
            }

            if (labelName.Length == 0)
            {
                labelName = mAttributeInternal;
            }

            DocumentProperties docProps = null;
            try
            {
                docProps = doc.CustomDocumentProperties as DocumentProperties;

                if (ProcessCustomProperty(docProps, labelName, String.Empty, false))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassifiedBy, String.Empty, false))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationHost, String.Empty, false))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationDate, String.Empty, false))
                {
                    doc.Saved = false;
                }

                if (ProcessCustomProperty(docProps, ClassificationGUID, String.Empty, false))
                {
                    doc.Saved = false;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteCustomProperties: " + ex.Message);
            }
            finally
            {
                if (docProps != null)
                {
                    Marshal.ReleaseComObject(docProps);
                }
            }
        }

        /// <summary>
        /// Puts the new classification tag into the built-in Keywords property while keeping any
        /// other keywords. keywordPrevValue holds the tag built from settingsNew; for example, name
        /// "Class" and value "Secret" give "ClassificationData:&lt;Class:Secret&gt;".
        /// </summary>
        private void SetToKeywords(
            Microsoft.Office.Interop.Word.Document doc,
            SettingsCurrent settingsPrev,
            Settings settingsNew)
        {
            DocumentProperties builtinProps = null;
            Microsoft.Office.Core.DocumentProperty keywordsProp = null;

            try
            {
                builtinProps = doc.BuiltInDocumentProperties as DocumentProperties;
                // A null doc or a missing BuiltInDocumentProperties throws here, and the exception
                // is caught and logged below.
                keywordsProp = builtinProps["Keywords"];
                if (keywordsProp != null)
                {
                    String keywordPrevValue = "ClassificationData:<" + settingsNew.customPropName + ":" + settingsNew.propValue + ">";
                    if (keywordsProp.Value != null)
                    {
                        string keywordCurValue = keywordsProp.Value.ToString();
                        // When the Keywords value is empty or null, it is replaced by the new tag
                        // alone.
                        if (keywordCurValue == null || keywordCurValue == String.Empty)
                        {
                            keywordsProp.Value = keywordPrevValue;
                        }
                        else
                        {
                            // When a previous label exists and its tag is present, Replace swaps
                            // every occurrence in place. Otherwise the new tag is appended after a
                            // space, so "draft" becomes "draft ClassificationData:<Class:Secret>".
                            if (settingsPrev.propValue != String.Empty)
                            {
                                String keywordPrevValueToReplace = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
                                if (keywordCurValue.Contains(keywordPrevValueToReplace))
                                {
                                    keywordCurValue = keywordCurValue.Replace(keywordPrevValueToReplace, keywordPrevValue);
                                }
                                else
                                {
                                    keywordCurValue += " " + keywordPrevValue;
                                }
                            }
                            else
                            {
                                keywordCurValue += " " + keywordPrevValue;
                            }
                            // The edited string is written back only on the non-empty path; the
                            // two other paths assign the tag directly.
                            keywordsProp.Value = keywordCurValue;
                        }
                    }
                    else
                    {
                        keywordsProp.Value = keywordPrevValue;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetToKeywords: " + ex.Message);
            }
            finally
            {
                if (keywordsProp != null)
                {
                    Marshal.ReleaseComObject(keywordsProp);
                }
                if (builtinProps != null)
                {
                    Marshal.ReleaseComObject(builtinProps);
                }
            }
        }

        /// <summary>
        /// Removes the tag of the previous classification from the Keywords property, and returns
        /// early with only a log line when there was no previous value.
        /// </summary>
        private void DeleteFromKeywords(
            Microsoft.Office.Interop.Word.Document doc,
            SettingsCurrent settingsPrev)
        {
            if (settingsPrev.propValue == String.Empty)
            {
                WriteLog(LogLevel.INFO, "DeleteFromKeywords: WARNING: property to delete is empty!");
                return;
            }

            DocumentProperties builtinProps = null;
            Microsoft.Office.Core.DocumentProperty keywordsProp = null;

            try
            {
                builtinProps = doc.BuiltInDocumentProperties as DocumentProperties;
                keywordsProp = builtinProps["Keywords"];
                if (keywordsProp != null && keywordsProp.Value != null)
                {
                    string keywordCurValue = keywordsProp.Value.ToString();
                    if (keywordCurValue != null && keywordCurValue != String.Empty)
                    {
                        String keywordPrevValueToReplace = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
                        // Only the first occurrence is removed. The separating space before it
                        // goes too, mirroring how SetToKeywords appends. For "draft
                        // ClassificationData:<Class:Secret>", the tag is 33 characters long at
                        // index 6, so Remove(5, 34) leaves "draft".
                        int index = keywordCurValue.IndexOf(keywordPrevValueToReplace);
                        if (index != -1)
                        {
                            if (index > 0 && keywordCurValue[index - 1] == ' ')
                            {
                                keywordCurValue = keywordCurValue.Remove(index - 1, keywordPrevValueToReplace.Length + 1);
                            }
                            else
                            {
                                // A tag at index 0 has no space before it, so only the tag is
                                // removed and any space that followed it stays.
                                keywordCurValue = keywordCurValue.Remove(index, keywordPrevValueToReplace.Length);
                            }
                            keywordsProp.Value = keywordCurValue;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteFromKeywords: " + ex.Message);
            }
            finally
            {
                if (keywordsProp != null)
                {
                    Marshal.ReleaseComObject(keywordsProp);
                }
                if (builtinProps != null)
                {
                    Marshal.ReleaseComObject(builtinProps);
                }
            }
        }

        /// <summary>
        /// Rebuilds the dynamic ribbon menu. The document calls run first and their results are
        /// discarded; then one dynamic submenu is added per entry of mMenuItems, and each submenu
        /// fills its buttons from mMenuItemsDependent when it is opened.
        /// </summary>
        private void CreateMenu(ADXRibbonCreateMenuEventArgs e)
        {
            // The dependent list is rebuilt with the same four captions each time the menu is
            // created.
            mMenuItemsDependent.Clear();
            mMenuItemsDependent.Add("NATO");
            mMenuItemsDependent.Add("3EyesOnly");
            mMenuItemsDependent.Add("4EyesOnly");
            mMenuItemsDependent.Add("5EyesOnly");

            Microsoft.Office.Interop.Word.Document doc = null;

            try
            {
                doc = WordApp.ActiveDocument;
                // The results of IsSupportedFormat and GetAttributeXml are not used here. Any
                // exception, including one from an absent active document, is swallowed so that
                // the menu is still built.
                IsSupportedFormat(doc);
                string libraryName = string.Empty;
                GetAttributeXml(doc, ref libraryName);
            }
            catch (Exception) { }
            finally
            {
                if (doc != null)
                {
                    Marshal.ReleaseComObject(doc);
                }
            }


            // Clearing e first keeps controls from an earlier menu creation from being added
            // again.
            e.Clear();

            // mMenuItems is read under mSettingsLock so it is not read mid-update while the
            // submenus are being generated.
            lock (mSettingsLock)
            {
                for (int i = 0; i < mMenuItems.Count; ++i)
                {
                    ADXRibbonMenu submenu = new ADXRibbonMenu();
                    submenu.Caption = mMenuItems[i];
                    // Submenu ids are "__" plus the index, and Tag keeps that index for the
                    // buttons to copy.
                    submenu.Id = "__" + i.ToString();
                    submenu.Tag = i;
                    submenu.ShowCaption = true;
                    submenu.Title = "Submenu Title";
                    submenu.ImageTransparentColor = Color.Transparent;
                    submenu.Ribbons = ADXRibbons.msrWordDocument;
                    submenu.Dynamic = true;

                    // The handler runs when the submenu opens, not now, and it reads
                    // mMenuItemsDependent at that moment outside the lock. It captures this
                    // iteration's submenu, so every button copies its parent's Tag and caption.
                    submenu.OnCreate += (object sender, ADXRibbonCreateMenuEventArgs ea) =>
                    {
                        for (int j = 0; j < mMenuItemsDependent.Count; ++j)
                        {
                            ADXRibbonButton button = new ADXRibbonButton();
                            button.Caption = mMenuItemsDependent[j];
                            // Button ids nest under the submenu id; for example, submenu 1 and
                            // button 2 give "__1__2", which keeps ids distinct across submenus.
                            button.Id = submenu.Id + "__" + j.ToString();
                            button.Tag = submenu.Tag;
                            button.Tag2 = submenu.Caption;
                            button.ImageTransparentColor = Color.Transparent;
                            button.Ribbons = ADXRibbons.msrWordDocument;
                            button.OnClick += new ADXRibbonOnAction_EventHandler(button_OnClick);

                            ea.AddControl(button);
                        }
                    };
                    e.AddControl(submenu);
                }
            }
        }

        /// <summary>
        /// Click handler shared by all dependent buttons. It shows the button's caption, id, Tag
        /// (the submenu index) and Tag2 (the submenu caption), and ignores senders that are not
        /// ADXRibbonButton.
        /// </summary>
        void button_OnClick(
            object sender, IRibbonControl control, bool pressed)
        {
            ADXRibbonButton button = sender as ADXRibbonButton;
            if (button == null)
            {
                return;
            }
            string parent = button.Tag2 as string;
            System.Windows.Forms.MessageBox.Show(
                "ButtonCaption = " + button.Caption + ", ButtonId = " + button.Id +
                ", ButtonTag = " + button.Tag.ToString() + ", ButtonTag2 = " + ((parent == null) ? "null" : parent));
        }

        /// <summary>
        /// Sends active-window details to the local service as a multipart form with the fields
        /// "Sid" (the session id as text), "AppId" set to "wd", and "JsonContent", which is added
        /// only when jsonData is non-empty.
        /// </summary>
        private void PostActiveWindowInfo(string jsonData)
        {
            WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo entered");

            string url = @"https://localhost:" + mServerPort.ToString() + @"/api/v1/general/ActiveWindowInfo";
            var content = new MultipartFormDataContent();

            byte[] bytesAll = Encoding.UTF8.GetBytes(mSessionId.ToString());
            content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "Sid");

            bytesAll = Encoding.UTF8.GetBytes("wd");
            content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "AppId");

            if (jsonData.Length > 0)
            {
                bytesAll = Encoding.UTF8.GetBytes(jsonData);
                content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "JsonContent");
            }

            var cts = new CancellationTokenSource();
            // The post is cancelled after 200 ms. Wait blocks the calling thread until then, and a
            // cancelled or failed request surfaces as an AggregateException thrown to the caller,
            // so the exit log line is then skipped.
            cts.CancelAfter(200);
            
            mHttpClient.PostAsync(url, content, cts.Token).Wait();

            WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo exited");
        }

        /// <summary>
        /// Same multipart layout and 200 ms blocking post as PostActiveWindowInfo, sent to the
        /// PrintWatermarkInfo endpoint and without the entry and exit log lines.
        /// </summary>
        private void PostPrintWatermarkInfo(string jsonData)
        {
            string url = @"https://localhost:" + mServerPort.ToString() + @"/api/v1/general/PrintWatermarkInfo";
            var content = new MultipartFormDataContent();

            byte[] bytesAll = Encoding.UTF8.GetBytes(mSessionId.ToString());
            content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "Sid");

            bytesAll = Encoding.UTF8.GetBytes("wd");
            content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "AppId");

            if (jsonData.Length > 0)
            {
                bytesAll = Encoding.UTF8.GetBytes(jsonData);
                content.Add(new ByteArrayContent(bytesAll, 0, bytesAll.Length), "JsonContent");
            }

            var cts = new CancellationTokenSource();
            cts.CancelAfter(200);

            mHttpClient.PostAsync(url, content, cts.Token).Wait();
        }
        
        /// <summary>
        /// Both settings are process-wide ServicePointManager statics. The protocol flags are OR-ed
        /// into the existing set, and the callback is added rather than assigned, so each extra
        /// call registers ValidateServerCertificate once more.
        /// </summary>
        private void SetupServicePointManager()
        {   
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
        }

        /// <summary>
        /// Returns true when the handshake reported no policy errors. Otherwise it compares the
        /// request host with "localhost:" plus mServerPort; for example, port 5001 matches only the
        /// string "localhost:5001".
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            string host = string.Empty;
            // The sender can be an HttpWebRequest, whose Host includes the port when it is not the
            // default. Any other sender is treated as a string, and a non-string sender becomes
            // null and fails the comparison.
            if (sender is HttpWebRequest)
            {
                host = (sender as HttpWebRequest).Host;
            }
            else
            {
                host = sender as string;
            }
            if (host == ("localhost:" + mServerPort.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans the document's custom properties for "MSIP_Label_&lt;id&gt;_Name" and
        /// "MSIP_Label_&lt;id&gt;_SetDate" for each configured id. The returned MSIPLabel keeps its
        /// default fields for any part that was not found, and a null valueFromConfig means no name
        /// matched.
        /// </summary>
        private MSIPLabel FindMSIPLabel(Microsoft.Office.Interop.Word.Document doc, List<ClassificationValue> valuesFromConfig)
        {
            MSIPLabel msipLabel = new MSIPLabel();

            DocumentProperties docProps = null;
            try
            {
                docProps = doc.CustomDocumentProperties as DocumentProperties;
                if (docProps != null)
                {
                    bool nameFound = false;
                    bool dateFound = false;
                    // The COM collection is 1-based, so the index runs from 1 through Count
                    // inclusive.
                    for (int nIndex = 1; nIndex <= docProps.Count; nIndex++)
                    {
                        Microsoft.Office.Core.DocumentProperty docProp = null;
                        try
                        {
                            docProp = docProps[nIndex];

                            foreach (ClassificationValue classificationValue in valuesFromConfig)
                            {
                                // The first match wins for each of the two flags. The date match
                                // is not tied to the id whose name matched, so the name and the
                                // date can come from different configured ids.
                                if (!nameFound && docProp.Name == "MSIP_Label_" + classificationValue.id + "_Name")
                                {
                                    msipLabel.valueFromConfig = classificationValue;
                                    msipLabel.valueFromCustomProps = docProp.Value.ToString();
                                    nameFound = true;
                                }

                                if (!dateFound && docProp.Name == "MSIP_Label_" + classificationValue.id + "_SetDate")
                                {
                                    msipLabel.setDate = docProp.Value.ToString();
                                    dateFound = true;
                                }

                                if (nameFound && dateFound)
                                {
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one property is logged and the scan moves on to the
                            // next index.
                            WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-0: " + ex.Message);
                        }
                        finally
                        {
                            if (docProp != null)
                            {
                                // Each property is released inside the loop, so one COM reference
                                // per iteration is not left to the finalizer.
                                Marshal.ReleaseComObject(docProp);
                                docProp = null;
                            }
                        }

                        // The outer loop also stops once both parts are found, which skips the
                        // remaining properties.
                        if (nameFound && dateFound)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "FindMSIPLabel-1: " + ex.Message);
            }
            finally
            {
                if (docProps != null)
                {
                    Marshal.ReleaseComObject(docProps);
                }
            }

            return msipLabel;
        }

        /// <summary>
        /// Returns true with mislabelReason set to "Unclassified" when no configured main label
        /// name is present. Otherwise it fills labelTextToShow, appends the label id to labels
        /// (which must be non-null), copies setDate into timestamp, and returns false.
        /// dependentLabelTextToShow is left unchanged on both paths.
        /// </summary>
        private bool IsMislabeledMSIP(Microsoft.Office.Interop.Word.Document doc,
            ref string labelTextToShow, ref string dependentLabelTextToShow, ref List<string> labels, ref string timestamp, ref string mislabelReason)
        {
            ClassificationConfig cfg = null;
            // Only the config reference is taken under the lock; FindMSIPLabel then works on that
            // snapshot outside the lock.
            lock (mSettingsLock)
            {
                cfg = mClassificationCfg;
            }

            MSIPLabel msipLabel = FindMSIPLabel(doc, cfg.mainLabelValues);
            if (msipLabel.valueFromConfig == null)
            {
                mislabelReason = "Unclassified";
                return true;
            }

            labelTextToShow = msipLabel.valueFromConfig.text;
            labels.Add(msipLabel.valueFromConfig.id);
            timestamp = msipLabel.setDate;

            return false;
        }

    }
}

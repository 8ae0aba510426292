/*
 * Handles presentation saves and document classification metadata for the PowerPoint add-in.
 * Before a save, the handler uses the integration type and classification status to decide whether
 * to run checks, make the user pick a classification, or cancel the save. In most cases that
 * continue, it records the presentation's COM identity and extension in mDocPtrBeforeSave and
 * mDocExtensionBeforeSave for processing after the save. Helper methods read, write and delete
 * string custom document properties and keep a "ClassificationData:<name:value>" portion in the
 * built-in Keywords property, releasing the COM property objects they obtain. Two methods post
 * multipart form data to a local HTTPS service on mServerPort, and a certificate callback accepts
 * TLS policy errors only for that host and port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net.Http.Headers;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using AddinExpress.MSO;
using AddinExpress.PP;


namespace CalroZa
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Runs before PowerPoint saves a presentation, and setting e.Cancel to true stops the
        /// save. The checks run in a fixed order, and each early return leaves the save untouched.
        /// It stops when the plugin is off, when the host object is not a Presentation, or when the
        /// integration is neither NORDATO nor ELVEDOR. It also stops while closing or after-save or
        /// backstage work is in progress, when an earlier save is still pending, when
        /// classification is OFF, or when the extension is unsupported.
        /// </summary>
        private void adxPowerPointAppEvents1_PresentationBeforeSave(object sender, ADXHostBeforeActionEventArgs e)
        {
            // When the plugin is off, nothing is logged, recorded or changed.
            if (mPluginState == PLUGIN_STATUS.OFF) return;
            WriteLog(LogLevel.DEBUG, "PresentationBeforeSave");

            // cast Host item to PowerPoint.Presentation
            if (!(e.HostObject is Microsoft.Office.Interop.PowerPoint.Presentation pptDoc))
            {
                return;
            }


            // With the NORDATO integration only the NORDATO checks run, and only when a policy
            // restricts overrides or asks for justification or a correct label; a true result
            // cancels the save.
            if (mIntegration == INTEGRATION_TYPE.NORDATO)
            {
                if (!mAllowOverrideClassification || mForceUserToJustify || mForceCorrectClassification)
                    e.Cancel = CheckNordatoFeatures(pptDoc);

                return;
            }

            // Any integration other than NORDATO and ELVEDOR leaves the save untouched.
            if (mIntegration != INTEGRATION_TYPE.ELVEDOR)
                return;


            // document has unsaved changes
            if (pptDoc.Saved == MsoTriState.msoFalse)
            {
                // GetIUnknownForObject adds a COM reference, so the pointer acts as a stable
                // identity for the presentation. A new pointer stays in mSavedDocs together with
                // that reference. A pointer already in the list has its extra reference released
                // at once, so each presentation keeps only one reference there.
                IntPtr docPtr = Marshal.GetIUnknownForObject(pptDoc);
                bool found = false;

                // mSavedDocs is guarded by mSavedDocsLock, so the lookup and the add happen as one
                // step.
                lock (mSavedDocsLock)
                {
                    // A linear search by pointer value, because the list holds raw IUnknown
                    // addresses rather than managed objects.
                    foreach (var v in mSavedDocs)
                    {
                        if (v == docPtr)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        mSavedDocs.Add(docPtr);
                    else
                    {
                        Marshal.Release(docPtr);
                    }
                }
            }

            // These flags skip the classification flow during close, after-save processing and
            // backstage handling. Without them, the add-in's own saves during that work would
            // prompt the user or re-record the document.
            if (mOnClosing || mOnProcessingAfterSave || mOnProcessingBackstageEvent)
                return;

            // A non-zero value means an earlier save is still waiting for its after-save
            // processing. This save is therefore not recorded a second time, and the pending
            // record is not overwritten.
            if (mDocPtrBeforeSave != IntPtr.Zero)
                return;

            // The status is read once, so every following check uses the same value even if the
            // field changes meanwhile.
            var classificationStatus = mClassificationStatus;
            if (classificationStatus == CLASSIFICATION_STATUS.OFF)
                return;

            var extension = String.Empty;

            try
            {
                // The extension is lowercased before the format check, so "Deck.PPTX" gives
                // ".pptx". A name without an extension gives an empty string, which goes to
                // IsSupportedFormat as is.
                extension = System.IO.Path.GetExtension(pptDoc.FullName).ToLower();
                if (!IsSupportedFormat(extension))
                    return;
            }
            catch (Exception ex)
            {
                // If FullName or the format check throws, the save goes ahead without being
                // recorded for after-save processing.
                WriteLog(LogLevel.EXCEPTION, "PresentationBeforeSave-0: " + ex.Message);
                return;
            }


            // Only FORCEUSER and FORCEUSER_AND_AGENT make the user classify. Every other status
            // goes straight to recording the document for after-save processing.
            if ((classificationStatus != CLASSIFICATION_STATUS.FORCEUSER) && (classificationStatus != CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT))
            {
                ActivateAfterSaveEvent(pptDoc, extension);
                return;
            }

            // The log-level test comes first, so the Final, Saved and IsSigned COM calls are made
            // only when debug logging is on.
            if ((mLogLevel & LogLevel.DEBUG) != 0) WriteLog(LogLevel.DEBUG, "DocumentBeforeSave: Final=" + pptDoc.Final.ToString() + ", Saved=" + pptDoc.Saved.ToString() + ", Signed=" + IsSigned(pptDoc).ToString());

            // When on-save inspection is off, a forced status still reaches the final recording
            // step below, unless e.Cancel was already set.
            if (mOnSaveInspectionEnabled)
            {
                bool done = false;
                var attrXml = string.Empty;

                try
                {
                    // A final presentation with no unsaved changes is recorded without reading or
                    // asking for a label.
                    if (pptDoc.Final && pptDoc.Saved == MsoTriState.msoTrue)
                    {
                        ActivateAfterSaveEvent(pptDoc, extension);
                        return;
                    }

                    var originator = string.Empty;
                    // An empty attribute XML means the presentation has no classification yet, so
                    // the user must pick one from the menu. A negative menu result cancels the
                    // save, and nothing is recorded.
                    attrXml = GetAttributeXml(pptDoc, ref originator);
                    if (attrXml == string.Empty)
                    {
                        if (ShowClassificationMenu(out attrXml) < 0)
                        {
                            e.Cancel = true;
                            return;
                        }


                        // The label is written with Originator.ForcedUser. done is set only after
                        // this write succeeds, so the finally block reports an event only for a
                        // label that was actually applied.
                        SaveAttributeXml(pptDoc, attrXml, Originator.ForcedUser, true);
                        done = true;
                        UpdateVisuals();
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and the save is not cancelled, so control goes on to
                    // the recording step below.
                    WriteLog(LogLevel.EXCEPTION, "PresentationBeforeSave-1: " + ex.Message);
                }
                finally
                {
                    // The finally block also runs on the early returns inside the try. done is
                    // still false on those paths, so no event is sent.
                    if (mSettingsRaw.forceUser.eventReport && done)
                        SendUserClassificationEvent(pptDoc, String.Empty, String.Empty, mSettingsRaw.customPropName, attrXml, String.Empty, false);
                }
            }
            // Any path that gets here without cancellation records the document, including one
            // that already had a label.
            if (e.Cancel == false                )
            {
                ActivateAfterSaveEvent(pptDoc, extension);
            }
        }

        /// <summary>
        /// Remembers the presentation being saved and its extension,
        /// so that its meta data can be processed after the document is saved.
        /// </summary>

        private void ActivateAfterSaveEvent(Microsoft.Office.Interop.PowerPoint.Presentation doc, String extension)
        {
            try
            {
                // The reference added by GetIUnknownForObject is released straight away.
                // mDocPtrBeforeSave therefore keeps only the address for comparison, not a live
                // reference, unlike the entries in mSavedDocs.
                mDocPtrBeforeSave = Marshal.GetIUnknownForObject(doc);
                Marshal.Release(mDocPtrBeforeSave);
                mDocExtensionBeforeSave = extension;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "ActivateAfterSaveEvent: " + ex.Message);
                // Both fields are reset on failure. Otherwise a stale non-zero pointer would make
                // PresentationBeforeSave skip every later save.
                mDocPtrBeforeSave = IntPtr.Zero;
                mDocExtensionBeforeSave = String.Empty;
            }
        }

        #region file properties manipulation

        /// <summary>
        /// Detects if the specified custom document property exists and returns its String value.
        /// </summary>
        /// <param name="doc">The target Document.</param>
        /// <param name="attrName">The name of document property to fetch.</param>
        /// <returns>document property value or String.Empty if doesn't exist.</returns>
        private string GetCustomProperty(Microsoft.Office.Interop.PowerPoint.Presentation doc, string attrName)
        {
            // A null document or an empty name returns String.Empty without touching COM.
            if((doc == null) || (attrName.Length == 0))
                return String.Empty;

            Microsoft.Office.Core.DocumentProperties doc_props = null;
            var result = String.Empty;
            Microsoft.Office.Core.DocumentProperty doc_prop = null;

            try
            {
                doc_props = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                // The indexer throws when no property has that name. The empty catch turns that
                // into doc_prop staying null, so a missing property gives String.Empty instead of
                // an error log.
                try
                {
                    doc_prop = doc_props[attrName];
                }
                catch { }


                // Properties of non-string types, such as numbers or dates, also give
                // String.Empty.
                if ((doc_prop != null) && (doc_prop.Type == Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString))
                    result = doc_prop.Value.ToString();
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetCustomProperty: " + ex.Message);
            }
            finally
            {
                // Both COM objects are released in the finally block, so they are freed even when
                // reading the value throws.
                if (doc_prop != null)
                    Marshal.ReleaseComObject(doc_prop);
                if (doc_props != null)
                    Marshal.ReleaseComObject(doc_props);
            }


            return result;
        }

        /// <summary>
        /// If the specified custom document property doesn't exist and shouldBe is true then add it.
        /// If the specified custom document property exists and shouldBe is false then delete it.
        /// 
        /// </summary>
        /// <param name="docprops">The target custom document properties.</param>
        /// <param name="propName">The name of custom document property to manipulate.</param>
        /// <param name="propValue">The value of custom document property.</param>
        /// <param name="shouldBe">true - add, false - delete.</param>
        /// <returns>true if document is changed</returns>
        private bool ProcessCustomProperty(Microsoft.Office.Core.DocumentProperties docprops, string propName, string propValue, bool shouldBe)
        {
            // There are four outcomes. A missing property is added only when shouldBe is true, and
            // an existing one is updated or deleted. A missing property with shouldBe false leaves
            // the document unchanged and returns false.
            bool changed = false;
            Microsoft.Office.Core.DocumentProperty doc_prop = null;
            try
            {
                try
                {
                    // A missing name makes the indexer throw. The swallowed exception leaves
                    // doc_prop null, which selects the add branch.
                    doc_prop = docprops[propName];
                }
                catch { }

                if (doc_prop == null)
                {
                    if (shouldBe)
                    {
                        // The property is added as an unlinked string property with propValue, and
                        // the returned object is kept so the finally block releases it.
                        doc_prop = docprops.Add(propName, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, propValue, System.Type.Missing);
                        changed = true;
                    }
                }
                else
                {
                    if (shouldBe)
                    {
                        if (doc_prop.Type == Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString)
                        {
                            string curVal = doc_prop.Value as string;

                            // Equal values cause no write. For example, a current "Internal" with
                            // a new "Internal" returns false, so a call that changes nothing does
                            // not report a change.
                            if (curVal != propValue)
                            {
                                doc_prop.Value = propValue;
                                changed = true;
                            }
                        }
                        else
                        {
                            // A property of another type is changed to string type first and then
                            // given the new value, and this always counts as a change.
                            doc_prop.Type = Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString;
                            doc_prop.Value = propValue;
                            changed = true;
                        }
                    }
                    else
                    {
                        // Deletion happens whatever the current value is.
                        doc_prop.Delete();
                        changed = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // After an exception, the method returns whatever changed held at that point.
                WriteLog(LogLevel.EXCEPTION, "ProcessCustomProperty: " + ex.Message);
            }
            finally
            {
                if (doc_prop != null)
                    Marshal.ReleaseComObject(doc_prop);
            }


            return changed;
        }

        /// <summary>
        /// Sets the custom properties:
        /// - <SETTINGS.CUSTOMPROPNAME>: <SETTINGS.PROPVALUE>
        /// - ClassifiedBy: <SETTINGS.USERNAME>
        /// - ClassificationHost: <SETTINGS.COMPUTERNAME>
        /// - ClassificationDate: <SETTINGS.TIMESTAMP>
        /// - ClassificationGUID: <SETTINGS.GUID>
        /// </summary>
        /// <param name="doc">The target Document.</param>
        /// <param name="settings">The source settings.</param>
        private void SetCustomProperties(Microsoft.Office.Interop.PowerPoint.Presentation doc,
                                         string oldAttrName,
                                         Settings settings
                                        )
        {
            Microsoft.Office.Core.DocumentProperties doc_props = null;

            try
            {
                doc_props = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                // A presentation with no custom property collection is left unchanged, and the
                // finally block has nothing to release.
                if (doc_props == null)
                    return;

                // An empty old name falls back to mAttributeInternal, so the default label
                // property is the one compared and possibly removed.
                if (oldAttrName.Length == 0)
                    oldAttrName = mAttributeInternal;

                //if label name is changed then remove the property with old custom property name
                if (settings.customPropName != oldAttrName)
                    ProcessCustomProperty(doc_props, oldAttrName, String.Empty, false);

                //update property values and delete the excess custom properties
                ProcessCustomProperty(doc_props, settings.customPropName, settings.propValue, true);
                // Each ShouldBe flag decides whether its property is written with the current
                // setting or deleted, so disabled properties are removed from the document. The
                // change results are not used.
                ProcessCustomProperty(doc_props, ClassifiedBy, settings.userName, ClassifiedByShouldBe);
                ProcessCustomProperty(doc_props, ClassificationHost, settings.computerName, ClassificationHostShouldBe);
                ProcessCustomProperty(doc_props, ClassificationDate, settings.timestamp, ClassificationDateShouldBe);
                ProcessCustomProperty(doc_props, ClassificationGUID, settings.guid, ClassificationGUIDShouldBe);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetCustomProperties: " + ex.Message);
            }
            finally
            {
                if (doc_props != null)
                    Marshal.ReleaseComObject(doc_props);
            }
        }

        /// <summary>
        /// Deletes the custom properties:
        /// - <SETTINGS.CUSTOMPROPNAME>
        /// - ClassifiedBy
        /// - ClassificationHost
        /// - ClassificationDate
        /// - ClassificationGUID
        /// </summary>
        /// <param name="doc">The target Document.</param>
        /// <param name="labelName">The name of the label.</param>
        private void DeleteCustomProperties(Microsoft.Office.Interop.PowerPoint.Presentation doc, string labelName)
        {
            Microsoft.Office.Core.DocumentProperties doc_props = null;

            try
            {
                doc_props = doc.CustomDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                if (doc_props == null)
                    return;

                // As in SetCustomProperties, an empty label name falls back to mAttributeInternal.
                if (labelName.Length == 0)
                    labelName = mAttributeInternal;

                //delete all well known properties
                ProcessCustomProperty(doc_props, labelName, String.Empty, false);
                // shouldBe is false in every call, so each listed property is deleted if present
                // and ignored if missing.
                ProcessCustomProperty(doc_props, ClassifiedBy, String.Empty, false);
                ProcessCustomProperty(doc_props, ClassificationHost, String.Empty, false);
                ProcessCustomProperty(doc_props, ClassificationDate, String.Empty, false);
                ProcessCustomProperty(doc_props, ClassificationGUID, String.Empty, false);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "DeleteCustomProperties: " + ex.Message);
            }
            finally
            {
                if (doc_props != null)
                    Marshal.ReleaseComObject(doc_props);
            }
        }
        #endregion

        #region keywords manipulation

        /// <summary>
        /// Sets a portion to the document "Keywords" built-in property.
        /// Portion is "ClassificationData:<customprop_name:customprop_value>"
        /// from the prev settings and to the new settings.
        /// </summary>
        /// <param name="doc">The target Document.</param>
        /// <param name="settingsPrev">The previous settings.</param>
        /// <param name="settingsNew">The new settings.</param>
        private void SetToKeywords(Microsoft.Office.Interop.PowerPoint.Presentation doc, Settings settingsPrev, Settings settingsNew)
        {
            Microsoft.Office.Core.DocumentProperties document_props = null;
            Microsoft.Office.Core.DocumentProperty doc_prop = null;

            try
            {
                document_props = doc.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                // Unlike the custom-property lookup, this indexer has no inner catch, so a failure
                // here goes to the outer handler and is logged.
                doc_prop = document_props["Keywords"];
                if (doc_prop != null)
                {
                    // For example, customPropName "Label" with propValue "Confidential" gives the
                    // portion "ClassificationData:<Label:Confidential>".
                    string newValPortion = "ClassificationData:<" + settingsNew.customPropName + ":" + settingsNew.propValue + ">";
                    if (doc_prop.Value != null)
                    {
                        string curVal = doc_prop.Value.ToString();
                        if (curVal == null || curVal == String.Empty)
                        {
                            doc_prop.Value = newValPortion;
                        }
                        else
                        {
                            // The previous portion is replaced in place when it is found. For
                            // example, "report ClassificationData:<Label:Internal>" becomes
                            // "report ClassificationData:<Label:Confidential>". If the old portion
                            // is not found, or the previous value is empty, the new portion is
                            // appended after a space.
                            if (settingsPrev.propValue != String.Empty)
                            {
                                string oldValPortion = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
                                if (curVal.Contains(oldValPortion))
                                    doc_prop.Value = curVal.Replace(oldValPortion, newValPortion);
                                else
                                    doc_prop.Value = curVal + " " + newValPortion;
                            }
                            else
                                doc_prop.Value = curVal + " " + newValPortion;
                        }
                    }
                    else
                    {
                        doc_prop.Value = newValPortion;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "SetToKeywords: " + ex.Message);
            }
            finally
            {
                if (doc_prop != null)
                    Marshal.ReleaseComObject(doc_prop);
                if (document_props != null)
                    Marshal.ReleaseComObject(document_props);
            }
        }

        /// <summary>
        /// Deletes a portion of the document "Keywords" built-in property.
        /// Portion is "ClassificationData:<customprop_name:customprop_value>"
        /// from the prev settings.
        /// </summary>
        /// <param name="doc">The source Document.</param>
        /// <param name="settingsPrev">The previous settings.</param>
        private void DeleteFromKeywords(Microsoft.Office.Interop.PowerPoint.Presentation doc, Settings settingsPrev)
        {
            // An empty previous value leaves no portion to find, so the method logs and returns
            // without opening the properties.
            if (settingsPrev.propValue == String.Empty)
            {
                WriteLog(LogLevel.INFO, "DeleteFromKeywords: WARNING: property to delete is empty!");
                return;
            }

            Microsoft.Office.Core.DocumentProperties document_props = null;
            Microsoft.Office.Core.DocumentProperty doc_prop = null;

            try
            {
                document_props = doc.BuiltInDocumentProperties as Microsoft.Office.Core.DocumentProperties;
                doc_prop = document_props["Keywords"];
                if (doc_prop != null && doc_prop.Value != null)
                {
                    string curVal = doc_prop.Value.ToString();
                    if (curVal != null && curVal != String.Empty)
                    {
                        string oldValPortion = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
                        // Only the first occurrence of the portion is removed.
                        var oldStart = curVal.IndexOf(oldValPortion);
                        if (oldStart != -1)
                        {
                            // The space that SetToKeywords puts before an appended portion is
                            // removed with it. For example, "a ClassificationData:<L:V>" has
                            // oldStart 2 and a space at index 1, so removal starts at 1 and leaves
                            // "a". A portion at index 0 is removed without touching the following
                            // text.
                            if (oldStart > 0 && curVal[oldStart - 1] == ' ')
                                curVal = curVal.Remove(oldStart - 1, oldValPortion.Length + 1);
                            else
                                curVal = curVal.Remove(oldStart, oldValPortion.Length);

                            doc_prop.Value = curVal;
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
                if (doc_prop != null)
                    Marshal.ReleaseComObject(doc_prop);
                if (document_props != null)
                    Marshal.ReleaseComObject(document_props);
            }
        }

        #endregion

        #region http classification info manipulation

        /// <summary>
        /// Posts the active window info to the local service.
        /// </summary>
        /// <param name="jsonData">The JSON content to post.</param>
        private void PostActiveWindowInfo(string jsonData)
        {
            WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo entered");
            // The endpoint is the local service on mServerPort, reached over HTTPS. It relies on
            // the certificate callback registered by SetupServicePointManager.
            var uri = "https://localhost:" + mServerPort.ToString() + "/api/v1/general/ActiveWindowInfo";
            // The request carries three form fields, each as UTF-8 bytes: Sid from mSessionId,
            // AppId "pp", and JsonContent.
            var formData = new MultipartFormDataContent();
            var sid = System.Text.Encoding.UTF8.GetBytes(mSessionId.ToString());
            formData.Add(new ByteArrayContent(sid), "Sid");
            var appId = System.Text.Encoding.UTF8.GetBytes("pp");
            formData.Add(new ByteArrayContent(appId), "AppId");

            // When the JSON is empty, the JsonContent field is left out and only Sid and AppId are
            // sent.
            if (jsonData.Length > 0)
            {
                var json = System.Text.Encoding.UTF8.GetBytes(jsonData);
                formData.Add(new ByteArrayContent(json), "JsonContent");
            }
            

            // The request is cancelled after 200 ms, and Wait blocks the calling thread until the
            // request completes or is cancelled. Any failure, including the cancellation, comes
            // out of Wait as an exception that this method does not catch. The response status is
            // not checked.
            var timeout = new CancellationTokenSource();
            timeout.CancelAfter(200);
            mHttpClient.PostAsync(uri, formData, timeout.Token).Wait(); 
            WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo exited");
        }

        private void PostPrintWatermarkInfo(string jsonData)
        {
            // Builds the same form as PostActiveWindowInfo for the PrintWatermarkInfo endpoint,
            // with AppId "wd" and no logging. It has the same 200 ms blocking wait, and exceptions
            // go to the caller.
            var uri = "https://localhost:" + mServerPort.ToString() + "/api/v1/general/PrintWatermarkInfo";
            var formData = new MultipartFormDataContent();
            var sid = System.Text.Encoding.UTF8.GetBytes(mSessionId.ToString());
            formData.Add(new ByteArrayContent(sid), "Sid");
            var appId = System.Text.Encoding.UTF8.GetBytes("wd");
            formData.Add(new ByteArrayContent(appId), "AppId");

            if (jsonData.Length > 0)
            {
                var json = System.Text.Encoding.UTF8.GetBytes(jsonData);
                formData.Add(new ByteArrayContent(json), "JsonContent");
            }


            var timeout = new CancellationTokenSource();
            timeout.CancelAfter(200);
            mHttpClient.PostAsync(uri, formData, timeout.Token).Wait();
        }

        #endregion

        private void SetupServicePointManager()
        {
            // The protocols are OR-ed into the current SecurityProtocol value, so protocols that
            // are already enabled stay enabled. ServicePointManager settings apply to the whole
            // process.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls
                                                    | SecurityProtocolType.Tls11
                                                    | SecurityProtocolType.Tls12
                                                    | SecurityProtocolType.Tls13;
            // The callback is added with +=, so it is combined with any handlers already
            // registered instead of replacing them.
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
        }

        private bool ValidateServerCertificate(
              object sender,
              System.Security.Cryptography.X509Certificates.X509Certificate certificate,
              System.Security.Cryptography.X509Certificates.X509Chain chain,
              System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // A certificate with no policy errors is accepted for any host.
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                return true;
            string host = String.Empty;
            // HttpWebRequest.Host includes the port when it is not the default one. With
            // mServerPort 5001, it must equal "localhost:5001" for a certificate with errors to be
            // accepted. A sender that is neither a request nor a string gives a null host, which
            // is rejected.
            if (sender is System.Net.HttpWebRequest) //allowing for our specific request by checking port number
                host = (sender as System.Net.HttpWebRequest).Host;
            else
                host = sender as string;
            var url = "localhost:" + mServerPort.ToString();
            if (host == url)
                return true;
            else
                return false;
        }
    }
}

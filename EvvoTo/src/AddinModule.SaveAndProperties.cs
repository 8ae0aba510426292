/*
 * Handles Excel's before-save event and reads and writes the workbook metadata that carries a
 * classification. In the Elvedor integration, the save handler reads the stored classification,
 * may ask the user to pick one, and runs the document inspection. Depending on the result it
 * keeps, replaces or removes the classification, or cancels the save. The helpers keep the
 * classification in custom document properties and in a tagged token inside the built-in Keywords
 * property. They release every COM property object they obtain. Two localhost posts send session
 * data to a local service, whose certificate is checked by the registered validation callback.
 */
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace EvvoTo
{
  public partial class AddinModule : ADXAddinModule
  {
    private void adxExcelAppEvents1_WorkbookBeforeSave(object sender, ADXHostBeforeSaveEventArgs e)
    {
      // Nothing is done while the plugin is off, so saves go through untouched.
      if (mPluginState == PLUGIN_STATUS.OFF)
      {
        return;
      }

      WriteLog(LogLevel.DEBUG, "WorkbookBeforeSave");

      Workbook doc = e.HostObject as Workbook;
      if (doc == null)
      {
        return;
      }

      // The format is recorded before any return below, so later handlers can compare it with the
      // format after the save.
      mFileFormatBeforeSave = doc.FileFormat;

      if (mIntegration == INTEGRATION_TYPE.NORDATO)
      {
        // Block adhoc classification performed by user and impose proper classification
        if (mAllowOverrideClassification == false || mForceUserToJustify == true || mForceCorrectClassification == true)
        {
          // Returning true from CheckNordatoFeatures cancels the save, so the document is not
          // written until its classification meets the configured rules.
          e.Cancel = CheckNordatoFeatures(doc);
        }
        return;
      }

      // Everything from here on applies only to the Elvedor integration; other integrations save
      // without interference.
      if (mIntegration != INTEGRATION_TYPE.ELVEDOR)
      {
        return;
      }

      // mOnSaving is set while the inspection below runs, and a nested entry during that time
      // returns here without doing anything.
      if (mOnSaving == true)
      {
        return;
      }
      // add the document to the list of saved docs if it is not there
      if (doc.Saved == false)
      {
        // GetIUnknownForObject adds a COM reference. The pointer is kept in mSavedDocs the first
        // time the workbook is seen with unsaved changes. If it is already listed, the extra
        // reference is released, so the list holds one reference per workbook.
        System.IntPtr unk = Marshal.GetIUnknownForObject(doc);
        bool bStartedOpening = false;
        // mSavedDocs is shared, so both the search and the add happen under mSavedDocsLock.
        lock (mSavedDocsLock)
        {
          foreach (System.IntPtr startedDoc in mSavedDocs)
          {
            if (startedDoc == unk)
            {
              bStartedOpening = true;
              break;
            }
          }
          if (bStartedOpening == false)
          {
            mSavedDocs.Add(unk);
          }
          else
          {
            Marshal.Release(unk);
          }
        }
      }

      // The workbook is still recorded in mSavedDocs above, but no inspection runs while closing
      // or while handling the after-Save-As event.
      if (mOnClosing || mOnProcessingAfterSaveAsEvent)
      {
        return;
      }

      if (mOnSaveInspectionEnabled == true)
      {
        // The status is copied once, so every branch below decides on the same value even if
        // mClassificationStatus changes meanwhile.
        CLASSIFICATION_STATUS currClassificationStatus = mClassificationStatus;
        if (currClassificationStatus == CLASSIFICATION_STATUS.OFF ||
            currClassificationStatus == CLASSIFICATION_STATUS.ADHOC_ONLY)
        {
          return;
        }

        // Else the "classification badge" in the metadata of a file classified with the
        // "Original Classifier for Excel" add-in is missing or corrupted after reopening / reclassification of the file
        if (IsSupportedFormat(doc) == false) {
          return;
        }

        if ((mLogLevel & LogLevel.DEBUG) != 0)
        {
          WriteLog(LogLevel.DEBUG, "WorkbookBeforeSave: SaveAsUI=" + e.SaveAsUI.ToString() +
                                                          ", Final=" + doc.Final.ToString() +
                                                          ", Saved=" + doc.Saved.ToString() +
                                                          ", Signed=" + IsSigned(doc).ToString());
        }

        // An unchanged workbook saved without the Save As dialog needs no inspection; Save As on
        // an unchanged workbook still goes on.
        if (doc.Saved == true)
        {
          if (e.SaveAsUI == false)
          {
            return;
          }
        }
        if (doc.Final == true && doc.Saved == true)
        {
          return;
        }

        mOnSaving = true;
        bool bForcedUserClassificationDone = false;
        string forcedUserAttrXml = string.Empty;
        try
        {
          bool foundAttr = false;
          Originator originator = Originator.Adhoc;

          string ignore1;
          bool ignore2;
          string ignore3;
          string ignore4;
          string ignore5;
          // Only two outputs matter here: the stored attribute XML, and ignore2, which marks that
          // stored classification as set by the agent.
          GetAttributeXmlEx(doc, out ignore1, out forcedUserAttrXml, out ignore2, out ignore3, out ignore4, out ignore5);
          if (forcedUserAttrXml.Length > 0)
          {
            foundAttr = true;
            if (ignore2 == true)
            {
              originator = Originator.Agent;
            }
          }

          // In FORCEUSER mode an unclassified workbook must get a classification from the user
          // before it is saved; a negative menu result means the user declined, so the save is
          // cancelled.
          if (currClassificationStatus == CLASSIFICATION_STATUS.FORCEUSER)
          {
            if (foundAttr == false)
            {
              if (ShowClassificationMenu(out forcedUserAttrXml) < 0)
              {
                e.Cancel = true;
              }
              else
              {
                SaveAttributeXml(doc, forcedUserAttrXml, Originator.ForcedUser);
                bForcedUserClassificationDone = true;
                UpdateVisuals(false);
              }
            }
          }
          else
          if (currClassificationStatus == CLASSIFICATION_STATUS.FORCEUSER_AND_AGENT)
          {
            if (foundAttr == false)
            {
              if (ShowClassificationMenu(out forcedUserAttrXml) < 0)
              {
                e.Cancel = true;
              }
              else
              {
                originator = Originator.ForcedUser;
                SaveAttributeXml(doc, forcedUserAttrXml, originator);
                bForcedUserClassificationDone = true;
                UpdateVisuals(false);
              }
            }
            // Inspection runs only if the save was not cancelled, and only when the classification
            // came from the agent or is not the top attribute.
            if (e.Cancel == false && (originator == Originator.Agent || !IsTopAttribute(forcedUserAttrXml)))
            {
              string tmpRes = InspectDocument(doc, forcedUserAttrXml, originator);
              if (tmpRes != string.Empty)
              {
                // Once the inspection replaces the user's choice, the user event at the end is no
                // longer reported, unless the user chooses again below.
                bForcedUserClassificationDone = false;
                // The "__@REMOVE@__" result removes the classification; in this mode the user must
                // then choose a new one or the save is cancelled.
                if (tmpRes == "__@REMOVE@__")
                {
                  DeleteAttributeXml(doc);
                  UpdateVisuals(false);
                  if (ShowClassificationMenu(out forcedUserAttrXml) < 0)
                  {
                    e.Cancel = true;
                  }
                  else
                  {
                    SaveAttributeXml(doc, forcedUserAttrXml, Originator.ForcedUser);
                    bForcedUserClassificationDone = true;
                    UpdateVisuals(false);
                  }
                }
                else
                {
                  SaveAttributeXml(doc, tmpRes, Originator.Agent);
                  UpdateVisuals(false);
                }

              }
            }
          }
          else
          {
            // In any other status the inspection alone decides: the "__@REMOVE@__" result deletes
            // the classification, any other non-empty result is saved as agent-set, and an empty
            // result leaves the workbook as it is.
            string inspectionResult = string.Empty;
            if (originator == Originator.Agent || !IsTopAttribute(forcedUserAttrXml))
            {
              inspectionResult = InspectDocument(doc, forcedUserAttrXml, originator);
            }
            if (inspectionResult != string.Empty)
            {
              if (inspectionResult == "__@REMOVE@__")
              {
                DeleteAttributeXml(doc);
              }
              else
              {
                SaveAttributeXml(doc, inspectionResult, Originator.Agent);
              }
              UpdateVisuals(false);
            }
          }
        }
        catch (Exception ex)
        {
          WriteLog(LogLevel.EXCEPTION, "WorkbookBeforeSave(ELVEDOR)-1: " + ex.Message);
        }
        finally
        {
          // The user classification event is sent from finally, so it is still sent if a later
          // step throws, but only when eventReport is on and the user's choice is still in force.
          if (mSettingsRaw.forceUser.eventReport && bForcedUserClassificationDone)
          {
            SendUserClassificationEvent(doc, string.Empty, string.Empty, mSettingsRaw.customPropName,
                                        forcedUserAttrXml, string.Empty, false);
          }
        }
        mOnSaving = false;
      }
    }

    /// <summary>
    /// Returns the named custom property's value only when that property is string-typed. It
    /// returns an empty string for a null workbook, an empty name, a missing property or any error.
    /// </summary>
    string GetCustomProperty (Workbook doc, string attrName)
    {
      string propVal = string.Empty;
      if (doc == null || attrName.Length == 0)
      {
        return propVal;
      }
      DocumentProperties docprops = null;
      DocumentProperty docprop = null;
      try
      {
        docprops = doc.CustomDocumentProperties as DocumentProperties;

        try
        {
          // The indexer throws for a name that does not exist, so that exception is swallowed and
          // a missing property simply leaves docprop null.
          docprop = docprops[attrName];
        }
        catch
        {
          // Exception handling is skipped intentionally
        }
        if (docprop != null)
        {
          if (docprop.Type == Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString)
          {
            propVal = docprop.Value.ToString();
          }
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "GetCustomProperty: " + ex.Message);
      }
      finally
      {
        if (docprop != null)
        {
          Marshal.ReleaseComObject(docprop);
        }
        if (docprops != null)
        {
          Marshal.ReleaseComObject(docprops);
        }
      }

      return propVal;
    }

    /// <summary>
    /// Makes one custom property match what is wanted. With shouldBe true, the property is created,
    /// retyped to string or updated to propValue. With shouldBe false, it is deleted if present.
    /// Returns true only when something changed; for example, asking to delete a property that does
    /// not exist returns false.
    /// </summary>
    private bool ProcessCustomProperty (DocumentProperties docprops, string propName, string propValue, bool shouldBe)
    {
      bool result = false;
      DocumentProperty docprop = null;
      try
      {
        try
        {
          docprop = docprops[propName];
        }
        catch
        {
          // Exception handling is skipped intentionally
        }
        if (docprop == null)
        {
          if (shouldBe == true)
          {
            docprop = docprops.Add(propName, false, Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString, propValue);
            result = true;
          }
        }
        else
        {
          if (shouldBe == true)
          {
            if (docprop.Type == Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString)
            {
              // Writing is skipped when the value already matches, so the result stays false for a
              // property that already holds propValue.
              if (docprop.Value as string != propValue)
              {
                docprop.Value = propValue;
                result = true;
              }
            }
            else
            {
              // A property of another type is converted to a string property and overwritten.
              docprop.Type = Microsoft.Office.Core.MsoDocProperties.msoPropertyTypeString;
              docprop.Value = propValue;
              result = true;
            }
          }
          else
          {
            docprop.Delete();
            result = true;
          }
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "ProcessCustomProperty: " + ex.Message);
      }
      finally
      {
        if (docprop != null)
        {
          Marshal.ReleaseComObject(docprop);
        }
      }
      return result;
    }

    /// <summary>
    /// The caller still owns the workbook; only the properties collection obtained here is
    /// released.
    /// </summary>
    private void SetCustomProperties(Workbook doc, string oldAttrName, Settings settings)
    {
      // sets classification tag into custom file property
      DocumentProperties docprops = null;

      try
      {
        docprops = doc.CustomDocumentProperties as DocumentProperties;
        if (docprops == null)
        {
          return;
        }
        // An empty old name falls back to mAttributeInternal.
        if (oldAttrName.Length == 0)
        {
          oldAttrName = mAttributeInternal;
        }
        // When the configured property name differs from the old one, the old property is deleted
        // first, so the workbook is not left with both names.
        if (settings.customPropName != oldAttrName)
        {
          ProcessCustomProperty(docprops, oldAttrName, string.Empty, false);
        }
        // begin NORDATO-specific
        ProcessCustomProperty(docprops, settings.customPropName, settings.propValue, true);
        // Each of these four metadata properties is written or deleted depending on its ShouldBe
        // flag.
        ProcessCustomProperty(docprops, ClassifiedBy, settings.userName, ClassifiedByShouldBe);
        ProcessCustomProperty(docprops, ClassificationHost, settings.computerName, ClassificationHostShouldBe);
        ProcessCustomProperty(docprops, ClassificationDate, settings.timestamp, ClassificationDateShouldBe);
        ProcessCustomProperty(docprops, ClassificationGUID, settings.guid, ClassificationGUIDShouldBe);
        // end NORDATO-specific
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "SetCustomProperties: " + ex.Message);
      }
      finally
      {
        if (docprops != null)
        {
          Marshal.ReleaseComObject(docprops);
        }
      }
    }

    /// <summary>
    /// Removes the classification property (mAttributeInternal if labelName is empty) and all four
    /// metadata properties, whatever their ShouldBe flags say.
    /// </summary>
    private void DeleteCustomProperties(Workbook doc, string labelName)
    {
      DocumentProperties docprops = null;
      try
      {
        docprops = doc.CustomDocumentProperties as DocumentProperties;
        if (docprops == null)
        {
          return;
        }

        if (labelName.Length == 0)
        {
          labelName = mAttributeInternal;
        }
        ProcessCustomProperty(docprops, labelName, string.Empty, false);
        // begin NORDATO-specific
        ProcessCustomProperty(docprops, ClassifiedBy, string.Empty, false);
        ProcessCustomProperty(docprops, ClassificationHost, string.Empty, false);
        ProcessCustomProperty(docprops, ClassificationDate, string.Empty, false);
        ProcessCustomProperty(docprops, ClassificationGUID, string.Empty, false);
        // end NORDATO-specific
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "DeleteCustomProperties: " + ex.Message);
      }
      finally
      {
        if (docprops != null)
        {
          Marshal.ReleaseComObject(docprops);
        }
      }
    }

    /// <summary>
    /// Writes the classification into Keywords as the token
    /// "ClassificationData:&lt;name:value&gt;". A token of the previous settings is replaced in
    /// place; otherwise the new token is appended with a space. For example, "report
    /// ClassificationData:&lt;Class:Internal&gt;" with a new value of Confidential becomes "report
    /// ClassificationData:&lt;Class:Confidential&gt;".
    /// </summary>
    private void SetToKeywords (Workbook doc, Settings settingsPrev, Settings settingsNew)
    {
      DocumentProperties docprops = null;
      DocumentProperty docprop = null;

      try
      {
        docprops = doc.BuiltinDocumentProperties as DocumentProperties;
        docprop = docprops["Keywords"];

        if (docprop != null)
        {
          string strToBeSet = "ClassificationData:<" + settingsNew.customPropName + ":" + settingsNew.propValue + ">";

          if (docprop.Value != null)
          {
            string preset = docprop.Value.ToString();
            if (preset != null && preset != string.Empty)
            {
              // An empty previous value means there is no old token to look for, so the new token
              // is appended even if an older token exists.
              if (settingsPrev.propValue != string.Empty)
              {
                string strToBeReplaced = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
                if (preset.Contains(strToBeReplaced))
                {
                  docprop.Value = preset.Replace(strToBeReplaced, strToBeSet);
                }
                else
                {
                  docprop.Value = preset + " " + strToBeSet;
                }
              }
              else
              {
                docprop.Value = preset + " " + strToBeSet;
              }
            }
            else
            {
              docprop.Value = strToBeSet;
            }
          }
          else
          {
            docprop.Value = strToBeSet;
          }
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "SetToKeywords: " + ex.Message);
      }
      finally
      {
        if (docprop != null)
        {
          Marshal.ReleaseComObject(docprop);
        }
        if (docprops != null)
        {
          Marshal.ReleaseComObject(docprops);
        }
      }
    }

    /// <summary>
    /// Removes the first occurrence of the previous settings' Keywords token. An empty previous
    /// value is logged and ignored, because the token would not identify a classification.
    /// </summary>
    private void DeleteFromKeywords(Workbook doc, Settings settingsPrev)
    {
      if (settingsPrev.propValue == string.Empty)
      {
        WriteLog(LogLevel.INFO, "DeleteFromKeywords: WARNING: property to delete is empty!");
        return;
      }

      DocumentProperties docprops = null;
      DocumentProperty docprop = null;

      try
      {
        docprops = doc.BuiltinDocumentProperties as DocumentProperties;
        docprop = docprops["Keywords"];

        if (docprop != null && docprop.Value != null)
        {
          string strPreset = docprop.Value.ToString();
          if (strPreset != null && strPreset != string.Empty)
          {
            string strToBeReplaced = "ClassificationData:<" + settingsPrev.customPropName + ":" + settingsPrev.propValue + ">";
            int index = strPreset.IndexOf(strToBeReplaced);
            if (index != -1)
            {
              // The separating space before the token is removed with it. For example, "a
              // ClassificationData:<C:X>" becomes "a". A token at the very start has no space
              // before it, so "ClassificationData:<C:X> a" becomes " a".
              if (index > 0 && strPreset[index - 1] == ' ')
              {
                strPreset = strPreset.Remove(index - 1, strToBeReplaced.Length + 1);
              }
              else
              {
                strPreset = strPreset.Remove(index, strToBeReplaced.Length);
              }
              docprop.Value = strPreset;
            }
          }
        }
        // The finally block still releases both COM objects after this return.
        return;
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "DeleteFromKeywords: " + ex.Message);
      }
      finally
      {
        if (docprop != null)
        {
          Marshal.ReleaseComObject(docprop);
        }
        if (docprops != null)
        {
          Marshal.ReleaseComObject(docprops);
        }
      }
    }

    /// <summary>
    /// Posts the session id, the app id "xl" and, if it is not empty, the JSON payload as multipart
    /// fields to the local service on mServerPort.
    /// </summary>
    private void PostActiveWindowInfo(String jsonData)
    {
      WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo entered");
      string server = @"https://localhost:" + mServerPort + @"/api/v1/general/ActiveWindowInfo";
      var form = new MultipartFormDataContent();
      byte[] sidContent = System.Text.Encoding.UTF8.GetBytes(mSessionId.ToString());
      form.Add(new ByteArrayContent(sidContent, 0, sidContent.Length), "Sid");
      byte[] appIdContent = System.Text.Encoding.UTF8.GetBytes("xl");
      form.Add(new ByteArrayContent(appIdContent, 0, appIdContent.Length), "AppId");
      if (jsonData.Length > 0)
      {
        byte[] jsonDataContent = System.Text.Encoding.UTF8.GetBytes(jsonData);
        form.Add(new ByteArrayContent(jsonDataContent, 0, jsonDataContent.Length), "JsonContent");
      }

      var cts = new CancellationTokenSource();
      // The post gets 200 ms before its token is cancelled, and Wait blocks the calling thread
      // until the request completes or is cancelled.
      cts.CancelAfter(200);
      mHttpClient.PostAsync(server, form, cts.Token).Wait();
      WriteLog(LogLevel.DEBUG, "PostActiveWindowInfo exited");
    }

    /// <summary>
    /// Posts the session id, an app id and any non-empty JSON payload to the local print-watermark
    /// endpoint, with the same 200 ms cancellation as PostActiveWindowInfo.
    /// </summary>
    private void PostPrintWatermarkInfo(String jsonData)
    {
      string server = @"https://localhost:" + mServerPort + @"/api/v1/general/PrintWatermarkInfo";
      var form = new MultipartFormDataContent();
      byte[] sidContent = System.Text.Encoding.UTF8.GetBytes(mSessionId.ToString());
      form.Add(new ByteArrayContent(sidContent, 0, sidContent.Length), "Sid");
      byte[] appIdContent = System.Text.Encoding.UTF8.GetBytes("wd");
      form.Add(new ByteArrayContent(appIdContent, 0, appIdContent.Length), "AppId");
      if (jsonData.Length > 0)
      {
        byte[] jsonDataContent = System.Text.Encoding.UTF8.GetBytes(jsonData);
        form.Add(new ByteArrayContent(jsonDataContent, 0, jsonDataContent.Length), "JsonContent");
      }
      var cts = new CancellationTokenSource();
      cts.CancelAfter(200);
      mHttpClient.PostAsync(server, form, cts.Token).Wait();
    }

    private void SetupServicePointManager()
    {
      // The TLS versions are added with OR, so protocols already enabled for the process stay
      // enabled.
      ServicePointManager.SecurityProtocol = ServicePointManager.SecurityProtocol |
                                             SecurityProtocolType.Tls |
                                             SecurityProtocolType.Tls11 |
                                             SecurityProtocolType.Tls12 |
                                             SecurityProtocolType.Tls13;
      // The callback is added to a process-wide event, so it takes part in the certificate checks
      // of every ServicePointManager-based connection in the process.
      ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
    }

    /// <summary>
    /// Accepts any certificate without policy errors. A certificate with errors is accepted only
    /// when the sender's host equals "localhost:" followed by mServerPort. A sender that is neither
    /// an HttpWebRequest nor a string yields null, which never matches, so such a certificate is
    /// rejected.
    /// </summary>
    private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
      if (sslPolicyErrors == SslPolicyErrors.None)
      {
        return true;
      }

      string server = string.Empty;
      if (sender is HttpWebRequest)
      {
        server = (sender as HttpWebRequest).Host;
      }
      else
      {
        server = sender as string;
      }

      if (server == (@"localhost:" + mServerPort))
      {
        return true;
      }

      return false;
    }
  }
}

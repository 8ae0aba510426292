/*
 * Connects the Outlook add-in to a local helper process and turns its XML settings into in-memory
 * configuration. Two methods post window and print-watermark data as multipart forms to an HTTPS
 * endpoint on localhost at mServerPort, waiting at most 200 ms. The certificate callback that
 * SetupServicePointManager installs lets that localhost host through even when certificate checks
 * fail. InspectMailMSIP writes a mail's subject, body and attachments into a per-call folder,
 * drops a null-separated request file into mRequestsDirectory, polls for a signal file and waits
 * on WaitForAgent. It then reads back either a block marker or up to three header lines into
 * mInternetHeaders. The XML readers build SettingsRaw, PaneSettings and ClassificationConfig trees
 * by element name, most flags being set by an element's mere presence, and
 * MSIPLabelFromInternetHeader matches header text against classification values read under
 * mSettingsLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using System.Reflection;
using System.Xml;
using System.Security.Principal;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using AddinExpress.OL;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Serialization;

using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Exception = System.Exception;

namespace CyreVel
{
  public partial class AddinModule : ADXAddinModule
  {
    /// <summary>
    /// Sends the session id, the fixed app id "ol" and the optional JSON to the ActiveWindowInfo
    /// endpoint as a multipart form, blocking for at most about 200 ms. Errors, including the
    /// expected cancellation, are only logged, so the caller never sees a failure.
    /// </summary>
    private void PostActiveWindowInfo(string jsonData)
    {
      string signature = "PostActiveWindowInfo";
      WriteLog(LogLevel.DEBUG, signature + " entered");

      try
      {
        // The endpoint is HTTPS on localhost at mServerPort, which is the one host and port that
        // ValidateServerCertificate accepts despite certificate errors.
        string addr = "https://localhost:" + mServerPort.ToString() + "/api/v1/general/ActiveWindowInfo";
        MultipartFormDataContent multiPartContent = new MultipartFormDataContent();

        {
          // Each form part is sent as the raw UTF-8 bytes of its value under the given form name.
          byte[] buf = Encoding.UTF8.GetBytes(mSessionId.ToString());
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "Sid"
          );
        }

        {
          byte[] buf = Encoding.UTF8.GetBytes("ol");
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "AppId"
          );
        }

        // An empty JSON string leaves out the JsonContent part, so the receiver gets only Sid and
        // AppId; a null string throws here and is logged by the outer catch.
        if (jsonData.Length > 0)
        {
          byte[] buf = Encoding.UTF8.GetBytes(jsonData);
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "JsonContent"
          );
        }

        // The token cancels the post after 200 ms, so the calling thread blocks no longer than
        // that even when the local server is slow or not running.
        CancellationTokenSource cts = new CancellationTokenSource();
        cts.CancelAfter(200);

        Task<HttpResponseMessage> networkTask = mHttpClient.PostAsync(
                                                              addr,
                                                              multiPartContent,
                                                              cts.Token
                                                            );
        // Wait rethrows a cancelled or failed post wrapped in an AggregateException; catching it
        // here logs a timeout separately from errors in building the request.
        try
        {
          networkTask.Wait();
        }
        catch (Exception ex)
        {
          WriteLog(LogLevel.EXCEPTION, signature + " (networkTask.Wait): " + ex.Message
                                                 + " - This is most likely due to a timeout, which is normal.");
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, signature + ": " + ex.Message);
      }

      WriteLog(LogLevel.DEBUG, signature + " exited");
    }

    /// <summary>
    /// Same form fields, same optional JSON part and same 200 ms limit as PostActiveWindowInfo,
    /// sent to the PrintWatermarkInfo endpoint instead.
    /// </summary>
    private void PostPrintWatermarkInfo(string jsonData)
    {
      string signature = "PostPrintWatermarkInfo";
      WriteLog(LogLevel.DEBUG, signature + " entered");

      try
      {
        string addr = "https://localhost:" + mServerPort.ToString() + "/api/v1/general/PrintWatermarkInfo";
        MultipartFormDataContent multiPartContent = new MultipartFormDataContent();

        {
          byte[] buf = Encoding.UTF8.GetBytes(mSessionId.ToString());
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "Sid"
          );
        }

        {
          byte[] buf = Encoding.UTF8.GetBytes("ol");
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "AppId"
          );
        }

        if (jsonData.Length > 0)
        {
          byte[] buf = Encoding.UTF8.GetBytes(jsonData);
          multiPartContent.Add(
              new ByteArrayContent(buf, 0, buf.Length),
              "JsonContent"
          );
        }

        // Caps the wait at 200 ms; a timed-out post is logged and not retried.
        CancellationTokenSource cts = new CancellationTokenSource();
        cts.CancelAfter(200);

        Task<HttpResponseMessage> networkTask = mHttpClient.PostAsync(
                                                              addr,
                                                              multiPartContent,
                                                              cts.Token
                                                            );
        try
        {
          networkTask.Wait();
        }
        catch (Exception ex)
        {
          WriteLog(LogLevel.EXCEPTION, signature + " (networkTask.Wait): " + ex.Message
                                                 + " - This is most likely due to a timeout, which is normal.");
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, signature + ": " + ex.Message);
      }

      WriteLog(LogLevel.DEBUG, signature + " exited");
    }

    /// <summary>
    /// Adds TLS 1.0 through 1.3 to whatever protocols are already enabled without clearing any, and
    /// hooks the certificate callback process-wide; each call adds the handler once more.
    /// </summary>
    private void SetupServicePointManager()
    {
      ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11
                                            | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

      ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
    }

    /// <summary>
    /// A certificate with no policy errors is always accepted. Otherwise the request host must
    /// equal "localhost:" plus mServerPort, e.g. "localhost:8443" when the port is 8443, and every
    /// other host is rejected.
    /// </summary>
    private bool ValidateServerCertificate(object sender,
                           X509Certificate certificate,
                           X509Chain chain,
                           System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
      if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
      {
        return true;
      }

      string strAddr = string.Empty;
      if (sender is System.Net.HttpWebRequest)
      {
        strAddr = (sender as System.Net.HttpWebRequest).Host;
      }
      else
      {
        // A sender that is neither an HttpWebRequest nor a string becomes null here and fails the
        // comparison below.
        strAddr = sender as string;
      }

      if (strAddr == "localhost:" + mServerPort.ToString())
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the first main label value whose id occurs anywhere in the header text, or null for
    /// an empty header or when no id occurs.
    /// </summary>
    internal ClassificationValue MSIPLabelFromInternetHeader(string headerStr)
    {
      ClassificationValue clsValue = new ClassificationValue();
      if (headerStr == string.Empty)
      {
        return null;
      }

      ClassificationConfig clsConfig = null;
      // Only the reference is taken under the lock; the loop then reads that snapshot outside it,
      // so a concurrent replacement of mClassificationCfg does not change this scan.
      lock (mSettingsLock)
      {
        clsConfig = mClassificationCfg;
      }

      // Plain substring search in list order, so with ids "a1" listed before "a12", a header
      // containing "a12" matches "a1"; the order of mainLabelValues decides ties.
      foreach (ClassificationValue cv in clsConfig.mainLabelValues)
      {
        if (headerStr.IndexOf(cv.id) != -1)
        {
          return cv;
        }
      }

      return null;
    }

    /// <summary>
    /// Reads the label property through PropertyAccessor for mail and meeting items only. Any other
    /// item gives an empty string, a read failure is logged and gives an empty string, and a value
    /// that is not a string gives null.
    /// </summary>
    private string GetMSIPInternetHeader(object item)
    {
      // The property is addressed by this named-property path prefix followed by the property
      // name.
      string prefix = @"http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";
      string propName = @"msip_labels";

      string msipLabel = string.Empty;
      PropertyAccessor oPa = null;
      try
      {
        if (item is MailItem)
        {
          oPa = (item as MailItem).PropertyAccessor;
        }
        else if (item is MeetingItem)
        {
          oPa = (item as MeetingItem).PropertyAccessor;
        }
        else
        {
          return string.Empty;
        }

        msipLabel = oPa.GetProperty(prefix + propName) as string;

        WriteLog(LogLevel.DEBUG, "GetMSIPInternetHeader: " + msipLabel);
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "GetMSIPInternetHeader: " + ex.Message);
      }
      finally
      {
        // The accessor is released on every path; for other item types the early return leaves it
        // null, so nothing is released.
        if (oPa != null)
        {
          Marshal.ReleaseComObject(oPa);
        }
      }

      return msipLabel;
    }

        /// <summary>
        /// Hands one mail to an external agent through files and returns true only when a response
        /// file came back, setting block when its first line is "_block_". Recipient data is
        /// fetched only when the caller passes null, and the filled recipientsInfo is handed back
        /// through ref for reuse.
        /// </summary>
        private bool InspectMailMSIP(MailItem mail,
                                 string classificationValue,
                                 out bool block,
                                 ref RecipientsInfo recipientsInfo)
        {
            block = false;
            string method = "InspectMailMSIP";
            bool res = false;

            string parcelFolder = string.Empty;
            string responsePath = string.Empty;
            // Headers from a previous inspection are dropped first, so after a failed or blocked
            // run mInternetHeaders is empty.
            mInternetHeaders.Clear();

            try
            {
                // Tick-based names keep the folders and files of back-to-back calls apart; the
                // three separate reads of Ticks can differ, so the names need not share a number.
                parcelFolder = Path.Combine(mAddinDllDirectory, mInspectionDirPrefix + DateTime.Now.Ticks.ToString());
                Directory.CreateDirectory(parcelFolder);

                Directory.CreateDirectory(mRequestsDirectory);

                // The request name is used twice: the agent's response is expected under this name
                // inside parcelFolder, and the request itself is written under it in
                // mRequestsDirectory.
                string requestFile = mParcelNamePrefix + DateTime.Now.Ticks.ToString();
                string responseFile = Path.Combine(parcelFolder, requestFile);
                string signalFile = Path.Combine(parcelFolder, @"signal" + DateTime.Now.Ticks.ToString());

                // The request is a run of fields, each ended by a null character and read by
                // position: tag, an empty field, response path, signal path, classification value,
                // DLP flag, sender, To, Cc, Bcc, subject text, subject file, body file, then one
                // field per attachment. Empty fields must still be terminated so later fields keep
                // their positions.
                string request = "olkMS" + "\0";
                request += "\0";
                request += responseFile + "\0";
                request += signalFile + "\0";
                request += classificationValue + "\0";

                string useDlp = string.Empty;
                request += useDlp + "\0";

                // GetRecipientsInfo fills recipientsInfo only when the caller did not supply one,
                // so a second inspection of the same mail can reuse the earlier result.
                if (recipientsInfo == null)
                {
                    GetRecipientsInfo(mail, ref recipientsInfo);
                }

                // A missing sender still gets the terminator below, so the field is empty rather
                // than removed.
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    WriteLog(LogLevel.SMTPADDRESS, method + ": address FROM is empty!");
                }
                else
                {
                    request += recipientsInfo.FROM.emailAddress;
                }
                request += "\0";

                if (recipientsInfo.TO.Count > 0)
                {
                    // RecipientListToString joins the whole list into a single field.
                    string addrTO = RecipientListToString(recipientsInfo.TO);
                    WriteLog(LogLevel.DEBUG, method + ": address TO: " + addrTO);
                    request += addrTO;
                }
                else
                {
                    WriteLog(LogLevel.SMTPADDRESS, method + ": address TO is empty!");
                }
                request += "\0";

                if (recipientsInfo.CC.Count > 0)
                {
                    request += RecipientListToString(recipientsInfo.CC);
                }
                request += "\0";

                if (recipientsInfo.BCC.Count > 0)
                {
                    request += RecipientListToString(recipientsInfo.BCC);
                }
                request += "\0";

                // The subject is sent twice: inline here and, when longer than one character, as a
                // Subject.txt path in the next field; a one-character subject is sent only inline.
                if (!string.IsNullOrEmpty(mail.Subject))
                {
                    request += mail.Subject;
                }
                request += "\0";

                if (mail.Subject != null && mail.Subject.Length > 1)
                {
                    string subjectFile = Path.Combine(parcelFolder, "Subject.txt");
                    File.WriteAllText(subjectFile, mail.Subject);
                    request += subjectFile;
                }
                request += "\0";

                // Exactly one body field follows, holding the path of a body file for the mail's
                // format, or empty when none was produced.
                switch (mail.BodyFormat)
                {
                    case OlBodyFormat.olFormatHTML:
                        {
                            // For HTML mail the whole item is also saved as item.msg in the
                            // folder, but only the Body.html path goes into the request.
                            string bodyHtmlFile = Path.Combine(parcelFolder, "item.msg");
                            ((_MailItem)mail).SaveAs(bodyHtmlFile);
                            bodyHtmlFile = Path.Combine(parcelFolder, "Body.html");
                            File.WriteAllText(bodyHtmlFile, mail.HTMLBody);
                            request += bodyHtmlFile;
                            break;
                        }
                    case OlBodyFormat.olFormatRichText:
                        {
                            // Rich-text bodies come from the inspector's Word editor, saved
                            // through IPersistFile as Body.rtf; a failure here is only logged and
                            // leaves the body field empty.
                            Inspector oInspector = null;
                            Microsoft.Office.Interop.Word.Document wordDoc = null;
                            System.Runtime.InteropServices.ComTypes.IPersistFile pf = null;

                            try
                            {
                                oInspector = mail.GetInspector;
                                wordDoc = oInspector.WordEditor as Microsoft.Office.Interop.Word.Document;

                                string bodyRtfFile = Path.Combine(parcelFolder, "Body.rtf");
                                pf = (System.Runtime.InteropServices.ComTypes.IPersistFile)wordDoc;
                                pf.Save(bodyRtfFile, false);
                                request += bodyRtfFile;
                            }
                            catch (Exception ex)
                            {
                                WriteLog(LogLevel.EXCEPTION, method + "-4: " + ex.Message);
                            }
                            finally
                            {
                                // pf and wordDoc normally refer to the same runtime wrapper, so pf
                                // is released only when it is a distinct object, keeping one
                                // wrapper from being released twice.
                                if (pf != null && !object.ReferenceEquals(pf, wordDoc))
                                {
                                    Marshal.ReleaseComObject(pf);
                                }

                                if (wordDoc != null)
                                {
                                    Marshal.ReleaseComObject(wordDoc);
                                    wordDoc = null;
                                }

                                if (oInspector != null)
                                {
                                    Marshal.ReleaseComObject(oInspector);
                                    oInspector = null;
                                }
                            }
                            break;
                        }

                    default:
                        // Plain-text bodies of zero or one character produce no file and an empty
                        // field.
                        if (mail.Body != null && mail.Body.Length > 1)
                        {
                            string bodyFile = Path.Combine(parcelFolder, "Body.txt");
                            File.WriteAllText(bodyFile, mail.Body);
                            request += bodyFile;
                        }
                        break;
                }
                request += "\0";

                // OriginalAttachmentNames picks each save path inside parcelFolder from the
                // attachment's file name.
                OriginalAttachmentNames origAttachmentNames = new OriginalAttachmentNames(parcelFolder);
                List<string> saveAsList = new List<string>();
                Attachments mailattachments = null;
                try
                {
                    mailattachments = mail.Attachments;
                    if (mailattachments.Count > 0)
                    {
                        // Outlook collections are 1-based, so k runs from 1 to Count inclusive.
                        for (int k = 1; k <= mailattachments.Count; k++)
                        {
                            Attachment attachment = null;
                            try
                            {
                                attachment = mailattachments[k];
                                string saveAs = origAttachmentNames.CreateSaveAsPath(attachment.FileName);
                                attachment.SaveAsFile(saveAs);
                                request += saveAs;
                                request += "\0";
                                saveAsList.Add(saveAs);
                            }
                            catch (Exception)
                            {
                                // A failed save still writes an empty field and a null list entry,
                                // keeping request fields and saveAsList aligned with attachment
                                // numbers; if attachment 2 of 3 fails, the fields are path1,
                                // empty, path3.
                                request += "\0";
                                saveAsList.Add(null);
                            }
                            finally
                            {
                                if (attachment != null)
                                {
                                    Marshal.ReleaseComObject(attachment);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, method + "-6: " + ex.Message);
                }
                finally
                {
                    if (mailattachments != null)
                    {
                        Marshal.ReleaseComObject(mailattachments);
                        mailattachments = null;
                    }
                }

                // The request file is created only after all part files were saved, so every path
                // it names has already been written.
                responsePath = Path.Combine(mRequestsDirectory, requestFile);
                using (FileStream fs = File.Create(responsePath))
                {
                    // Layout: a 4-byte length in the machine's byte order, then the request as
                    // UTF-16LE. The length counts its own 4 bytes, so a 50-character request of
                    // 100 bytes gets the value 104.
                    byte[] bytesInt = BitConverter.GetBytes((((4 + Encoding.Unicode.GetByteCount(request)))));
                    fs.Write(bytesInt, 0, bytesInt.Length);
                    Byte[] bytes = Encoding.Unicode.GetBytes(request);
                    fs.Write(bytes, 0, bytes.Length);
                }

                WriteLog(LogLevel.DEBUG, method + ": request sent");

                FileInfo fi = null;
                // retriesCount1 is shared by both loops. The outer check takes it from 10 to 9,
                // then the inner loop runs with it at 9 down to 1, i.e. up to nine 500 ms sleeps
                // (about 4.5 s), ending at -1; each FileInfo failure instead costs one count and a
                // 50 ms pause.
                int retriesCount1 = 10;
                bool firstSignal = false;
                bool secondSignal = false;
                while (retriesCount1-- > 0 && !firstSignal)
                {
                    try
                    {
                        // Constructing FileInfo does not need the file to exist; existence is
                        // checked after each sleep through Refresh.
                        fi = new FileInfo(signalFile);
                        firstSignal = true;

                        while (retriesCount1-- > 0)
                        {
                            System.Threading.Thread.Sleep(500);
                            try
                            {
                                fi.Refresh();
                                if (fi.Exists)
                                {
                                    secondSignal = true;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(LogLevel.EXCEPTION, method + "-Refresh: " + ex.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog(LogLevel.EXCEPTION, method + "-FileInfo: " + ex.Message);
                        System.Threading.Thread.Sleep(50);
                    }
                }
                // Without the signal file the mail is released uninspected and false is returned;
                // the finally block still calls CleanUpRequest.
                if (!secondSignal)
                {
                    WriteLog(LogLevel.DEBUG, method + ": no first signal, releasing without inspection");
                    return res;
                }

                WriteLog(LogLevel.DEBUG, method + ": trs1 = " + retriesCount1.ToString());

                bool finished = false;
                try
                {
                    // WaitForAgent runs on a pool thread, but Result blocks this thread until it
                    // ends; an exception inside it arrives wrapped, is logged, and leaves finished
                    // false.
                    finished = Task.Run(() => { return WaitForAgent(signalFile); }).Result;
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, method + "-waitTask: " + ex.Message);
                }

                if (finished)
                {
                    // The response is looked for at the path sent in the request's third field,
                    // inside parcelFolder under the request's name.
                    if (File.Exists(responseFile))
                    {
                        WriteLog(LogLevel.DEBUG, method + ": got response");
                        // res becomes true once the response file exists, even if parsing its
                        // lines fails below.
                        res = true;
                        try
                        {
                            string respParcel = File.ReadAllText(responseFile);
                            WriteLog(LogLevel.DEBUG, method + ": response data: " + respParcel);
                            int iInternetHeader = 0;
                            int iGuidHeader = 1;
                            int iPolicyNameHeader = 2;
                            string[] lines = File.ReadAllLines(responseFile);
                            if (lines != null && lines.Length > 0)
                            {
                                // A first line of exactly "_block_" sets block and returns at once
                                // with mInternetHeaders empty; the finally block still cleans up.
                                if (lines[0].Length > 0 && lines[0] == "_block_")
                                {
                                    block = true;
                                    return res;
                                }
                                else
                                {
                                    if (lines.Length > iInternetHeader && lines[iInternetHeader].Length > 0)
                                    {
                                        int indexOfColon = lines[iInternetHeader].IndexOf(':');
                                        if (indexOfColon >= 0)
                                        {
                                            string hdrName = lines[iInternetHeader].Substring(0, indexOfColon).Trim();
                                            string hdrContent = string.Empty;
                                            if ((indexOfColon + 1) < lines[iInternetHeader].Length)
                                                hdrContent = lines[iInternetHeader].Substring(indexOfColon + 1).Trim();
                                            mInternetHeaders.Add(hdrName, hdrContent); // Internet header
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, method + ": ERROR: Wrong Internet header format");
                                        }
                                    }

                                    if (lines.Length > iGuidHeader && lines[iGuidHeader].Length > 0)
                                    {
                                        int indexOfColon = lines[iGuidHeader].IndexOf(':');
                                        if (indexOfColon >= 0)
                                        {
                                            string hdrName = lines[iGuidHeader].Substring(0, indexOfColon).Trim();
                                            string hdrContent = string.Empty;
                                            if ((indexOfColon + 1) < lines[iGuidHeader].Length)
                                                hdrContent = lines[iGuidHeader].Substring(indexOfColon + 1).Trim();
                                            mInternetHeaders.Add(hdrName, hdrContent); // Internet header
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, method + ": ERROR: Wrong Guid header format");
                                        }
                                    }

                                    if (lines.Length > iPolicyNameHeader && lines[iPolicyNameHeader].Length > 0)
                                    {
                                        int indexOfColon = lines[iPolicyNameHeader].IndexOf(':');
                                        if (indexOfColon >= 0)
                                        {
                                            string hdrName = lines[iPolicyNameHeader].Substring(0, indexOfColon).Trim();
                                            string hdrContent = string.Empty;
                                            if ((indexOfColon + 1) < lines[iPolicyNameHeader].Length)
                                                hdrContent = lines[iPolicyNameHeader].Substring(indexOfColon + 1).Trim();
                                            // Only the third header's value is Base64 of its UTF-8
                                            // bytes, e.g. "Policy" becomes "UG9saWN5". It is added
                                            // only when both name and encoded value are non-empty,
                                            // so an empty value is dropped.
                                            hdrContent = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(hdrContent));
                                            if (hdrName.Length > 0 && hdrContent.Length > 0)
                                                mInternetHeaders.Add(hdrName, hdrContent); // Internet header
                                        }
                                        else
                                        {
                                            WriteLog(LogLevel.INFO, method + ": ERROR: Wrong policy name header format");
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, method + "-7: " + ex.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, method + ": no response!");
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, method + ": no second signal, releasing without inspection");
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, method + ": " + ex.Message);
            }
            finally
            {
                // Runs on every exit, including both early returns; responsePath is still empty if
                // the failure came before the request file was created.
                CleanUpRequest(parcelFolder, responsePath);
            }
            return res;
        }

    /// <summary>
    /// Parses the settings XML into fresh out objects created before parsing, so invalid XML leaves
    /// the caller with defaults, and elements read before an exception stay filled in.
    /// scanningBarDelay writes mScanningBarDelay directly instead of a field of settings.
    /// </summary>
    private void SettingsRawFromXML(string xmlSettings,
                                    out SettingsRaw settings,
                                    out PaneSettings paneSettings,
                                    out bool filesForceCorrectClassification
                                    )
    {
      settings = new SettingsRaw();
      paneSettings = new PaneSettings();
      filesForceCorrectClassification = false;

      System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
      try
      {
        xmlDocument.LoadXml(xmlSettings);

        // Unknown element names are ignored; if the root named by mAttributeInternal is missing,
        // the null result throws and everything stays at its defaults.
        foreach (XmlNode attrNode in xmlDocument.SelectSingleNode(mAttributeInternal).ChildNodes)
        {
          if (attrNode.Name == "userName")
            settings.userName = attrNode.InnerText;
          else if (attrNode.Name == "computerName")
            settings.computerName = attrNode.InnerText;
          else if (attrNode.Name == "scanningBarDelay")
          {
            int num;
            if (int.TryParse(attrNode.InnerText, out num))
            {
              // Non-numeric text leaves mScanningBarDelay unchanged.
              mScanningBarDelay = num;
            }
          }
          else if (attrNode.Name == "forceCorrect")
          {
            // Presence alone sets the flag; the element's text is not read.
            filesForceCorrectClassification = true;
          }
          else if (attrNode.Name == "adhoc")
          {
            // Each of these four sections enables its CustomizationTop even when the element is
            // empty.
            CustomizationTopFromXml(attrNode.ChildNodes, settings.adhoc);
          }
          else if (attrNode.Name == "force")
          {
            CustomizationTopFromXml(attrNode.ChildNodes, settings.forceUser);
          }
          else if (attrNode.Name == "dlp")
          {
            CustomizationTopFromXml(attrNode.ChildNodes, settings.dlpBased);
          }
          else if (attrNode.Name == "email")
          {
            CustomizationTopFromXml(attrNode.ChildNodes, settings.emailBased);
          }
          else if (attrNode.Name == "wm")
          {
            foreach (XmlNode wmNode in attrNode.ChildNodes)
            {
              // image, b and i are presence flags; each numeric field keeps its previous value
              // when its text does not parse as an integer.
              if (wmNode.Name == "image")
                settings.watermark.image = true;
              else if (wmNode.Name == "hash")
                settings.watermark.imageHash = wmNode.InnerText;
              else if (wmNode.Name == "file")
                settings.watermark.imageFile = wmNode.InnerText;
              else if (wmNode.Name == "width")
              {
                int num;
                if (int.TryParse(wmNode.InnerText, out num))
                {
                  settings.watermark.imageWidth = num;
                }
              }
              else if (wmNode.Name == "height")
              {
                int num;
                if (int.TryParse(wmNode.InnerText, out num))
                {
                  settings.watermark.imageHeight = num;
                }
              }
              else if (wmNode.Name == "fontName")
                settings.watermark.fontName = wmNode.InnerText;
              else if (wmNode.Name == "fontSize")
              {
                int num;
                if (int.TryParse(wmNode.InnerText, out num))
                {
                  settings.watermark.fontSize = num;
                }
              }
              else if (wmNode.Name == "fontColor")
                settings.watermark.fontColor = ColorHexStrToInt(wmNode.InnerText);
              else if (wmNode.Name == "b")
                settings.watermark.bold = Microsoft.Office.Core.MsoTriState.msoTrue;
              else if (wmNode.Name == "i")
                settings.watermark.italic = Microsoft.Office.Core.MsoTriState.msoTrue;
              else if (wmNode.Name == "rotation")
              {
                int num;
                if (int.TryParse(wmNode.InnerText, out num))
                {
                  settings.watermark.rotation = num;
                }
              }
              else if (wmNode.Name == "transparency")
              {
                int num;
                if (int.TryParse(wmNode.InnerText, out num))
                {
                  settings.watermark.transparency = num;
                }
              }
              else if (wmNode.Name == "text")
                settings.watermark.text_raw = wmNode.InnerText;
            }
            // A wm element turns the watermark on even when it has no recognized children.
            settings.watermark.enabled = true;
          }
          else if (attrNode.Name == "pane")
          {
            // Uses settings.userName as read so far, so userName must come before pane in the XML
            // for the domain and user substitution to see it.
            PaneSettingsFromXML(attrNode.ChildNodes, paneSettings, settings.userName);
          }
          else if (attrNode.Name == "emailSubject")
          {
            settings.subjectTemplate = attrNode.InnerText;
          }
        }
      }
      catch (Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "SettingsRawFromXML: " + ex.Message);
      }
    }

    /// <summary>
    /// Fills header or footer settings. align selects one of three Word alignments, and unknown
    /// text keeps the current one; each r element becomes a run; enabled is set only when at least
    /// one run exists.
    /// </summary>
    private void HeaderFooterSettingsFromXML(XmlNodeList hfNodes, HeaderFooterSettings hfSettings)
    {
      foreach (XmlNode cfgNode in hfNodes)
      {
        if (cfgNode.Name == "align")
        {
          switch (cfgNode.InnerText)
          {
            case "center":
              hfSettings.alignment = WdParagraphAlignment.wdAlignParagraphCenter;
              break;

            case "right":
              hfSettings.alignment = WdParagraphAlignment.wdAlignParagraphRight;
              break;

            case "left":
              hfSettings.alignment = WdParagraphAlignment.wdAlignParagraphLeft;
              break;

            default:
              break;
          }
        }
        else if (cfgNode.Name == "bkgd")
        {
          // Header and footer colors go through ColorHexStrToInt, unlike pane colors, which are
          // parsed directly.
          hfSettings.bkColor = ColorHexStrToInt(cfgNode.InnerText);
        }
        else if (cfgNode.Name == "r")
        {
          Run run = new Run();
          foreach (XmlNode runChild in cfgNode.ChildNodes)
          {
            if (runChild.Name == "text")
            {
              run.text_raw = runChild.InnerText;
            }
            else if (runChild.Name == "fontName")
            {
              run.fontName = runChild.InnerText;
            }
            else if (runChild.Name == "fontSize")
            {
              int num;
              if (int.TryParse(runChild.InnerText, out num))
              {
                run.fontSize = num;
              }
            }
            else if (runChild.Name == "fontColor")
            {
              run.fontColor = ColorHexStrToInt(runChild.InnerText);
            }
            else if (runChild.Name == "b")
            {
              run.bold = true;
            }
            else if (runChild.Name == "i")
            {
              run.italic = true;
            }
            else if (runChild.Name == "u")
            {
              run.underline = true;
            }
          }

          System.Collections.Generic.List<Run> runs = hfSettings.runs;
          // Adjacent runs that PropsEqual reports as formatted alike are merged, so bold "Top "
          // followed by bold "Secret" becomes one bold run "Top Secret".
          if (runs.Count > 0 && runs[runs.Count - 1].PropsEqual(run))
          {
            runs[runs.Count - 1].text_raw += run.text_raw;
          }
          else
          {
            hfSettings.runs.Add(run);
          }
        }
      }

      if (hfSettings.runs.Count > 0)
      {
        hfSettings.enabled = true;
      }
    }

    /// <summary>
    /// Marks the section enabled as soon as its element exists, then reads the optional eventReport
    /// flag and the header and footer blocks.
    /// </summary>
    private void CustomizationTopFromXml(XmlNodeList nodes, CustomizationTop customizationTop)
    {
      customizationTop.enabled = true;
      foreach (XmlNode elemNode in nodes)
      {
        if (elemNode.Name == "eventReport")
        {
          customizationTop.eventReport = true;
        }
        else if (elemNode.Name == "hdr")
        {
          HeaderFooterSettingsFromXML(elemNode.ChildNodes, customizationTop.header);
        }
        else if (elemNode.Name == "ftr")
        {
          HeaderFooterSettingsFromXML(elemNode.ChildNodes, customizationTop.footer);
        }
      }
    }

    /// <summary>
    /// Splits the user name once so that classified and unclassified pane text use the same domain
    /// and user; the pane is enabled whenever a pane element exists.
    /// </summary>
    private void PaneSettingsFromXML(XmlNodeList nodes, PaneSettings paneSettings, string userName)
    {
      string domain, user;
      SplitUsernameIntoDomainAndUser(userName, out domain, out user);

      foreach (XmlNode node in nodes)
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
          paneSettings.positionTop = true;
        }
      }
      paneSettings.enabled = true;
    }

    private void PaneCustomizationFromXML(XmlNodeList nodes, PaneCustomization paneCustomization, string domain, string user)
    {
      foreach (XmlNode node in nodes)
      {
        if (node.Name == "align")
        {
          switch (node.InnerText)
          {
            case "center":
              paneCustomization.alignment = HorizontalAlignment.Center;
              break;
            case "right":
              paneCustomization.alignment = HorizontalAlignment.Right;
              break;
            case "left":
              paneCustomization.alignment = HorizontalAlignment.Left;
              break;
            default:
              break;
          }
        }
        else if (node.Name == "bkgd")
        {
          int num;
          // Hex after removing leading '#'; Color.FromArgb(int) takes alpha from the top byte, so
          // six digits such as "#FF0000" give alpha 0, while "#FFFF0000" gives opaque red.
          // Unparsable text keeps the previous color.
          if (int.TryParse(node.InnerText.TrimStart(new char[] { '#' }), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out num))
          {
            paneCustomization.bkColor = Color.FromArgb(num);
          }
        }
        else if (node.Name == "r")
        {
          Run run = new Run();
          foreach (XmlNode runNode in node.ChildNodes)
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
              int num;
              if (int.TryParse(runNode.InnerText, out num))
              {
                run.fontSize = num;
              }
            }
            else if (runNode.Name == "fontColor")
            {
              int num;
              // The font color is stored as the parsed hex number itself, not converted by
              // ColorHexStrToInt as in header and footer runs.
              if (int.TryParse(runNode.InnerText.TrimStart(new char[] { '#' }), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out num))
              {
                run.fontColor = num;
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

          // The placeholders in the run text are replaced with the domain and user split from the
          // settings user name.
          run.text_raw = run.text_raw.Replace(DOMAIN_OR_COMPUTER, domain);
          run.text_raw = run.text_raw.Replace(USER_NAME, user);

          paneCustomization.runs.Add(run);
        }
      }
      // enabled is set even when no child element was recognized.
      paneCustomization.enabled = true;
    }

    /// <summary>
    /// Builds a ClassificationConfig in which flags are set by presence. value elements keep
    /// document order in mainLabelValues, the order that MSIPLabelFromInternetHeader searches. A
    /// parse error or a missing ClassificationCfg root is logged, and whatever was filled so far is
    /// returned.
    /// </summary>
    private ClassificationConfig ClassificationCfgFromXML(string classificationCfgXml)
    {
      ClassificationConfig classificationCfg = new ClassificationConfig();

      System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
      try
      {
        xmlDocument.LoadXml(classificationCfgXml);
        foreach (XmlNode cfgNode in xmlDocument.SelectSingleNode("ClassificationCfg").ChildNodes)
        {
          if (cfgNode.Name == "CompareFlot")
          {
            classificationCfg.compareFlot = true;
          }
          else if (cfgNode.Name == "CompareHeader")
          {
            classificationCfg.compareHeader = true;
          }
          else if (cfgNode.Name == "CompareFooter")
          {
            classificationCfg.compareFooter = true;
          }
          else if (cfgNode.Name == "DisallowLower")
          {
            classificationCfg.disallowLower = true;
          }
          else if (cfgNode.Name == "DisallowMultipleInHeader")
          {
            classificationCfg.disallowMultipleInHeader = true;
          }
          else if (cfgNode.Name == "HeaderTemplate")
          {
            classificationCfg.headerTemplate = cfgNode.InnerText;
          }
          else if (cfgNode.Name == "FooterTemplate")
          {
            classificationCfg.footerTemplate = cfgNode.InnerText;
          }
          else if (cfgNode.Name == "LabelName")
          {
            classificationCfg.mainLabelName = cfgNode.InnerText;
          }
          else if (cfgNode.Name == "value")
          {
            ClassificationValue classificationValue = ClassificationValueFromXml(cfgNode);
            classificationCfg.mainLabelValues.Add(classificationValue);
          }
          else if (cfgNode.Name == "AddLabels")
          {
            // Each Label under AddLabels becomes one additional label with its name and values;
            // children with other names are ignored.
            foreach (XmlNode elemNode in cfgNode.ChildNodes)
            {
              if (elemNode.Name == "Label")
              {
                ClassificationLabel clsLabel = new ClassificationLabel();
                foreach (XmlNode labelChildNode in elemNode.ChildNodes)
                {
                  if (labelChildNode.Name == "Name")
                  {
                    clsLabel.name = labelChildNode.InnerText;
                  }
                  else if (labelChildNode.Name == "Values")
                  {
                    foreach (XmlNode valuesChildNode in labelChildNode.ChildNodes)
                    {
                      if (valuesChildNode.Name == "value")
                      {
                        ClassificationValue classificationValue = ClassificationValueFromXml(valuesChildNode);
                        clsLabel.values.Add(classificationValue);
                      }
                    }
                  }
                }
                classificationCfg.additionalLabels.Add(clsLabel);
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
    /// Reads one value element; unrecognized children are ignored, and a color that does not parse
    /// leaves the default colors.
    /// </summary>
    private ClassificationValue ClassificationValueFromXml(XmlNode valuesNode)
    {
      ClassificationValue classificationValue = new ClassificationValue();
      foreach (XmlNode valueChildNode in valuesNode.ChildNodes)
      {
        if (valueChildNode.Name == "name")
        {
          classificationValue.name = valueChildNode.InnerText;
        }
        else if (valueChildNode.Name == "text")
        {
          classificationValue.text = valueChildNode.InnerText;
        }
        else if (valueChildNode.Name == "color")
        {
          // NumberStyles.HexNumber accepts surrounding spaces but no "#" or "0x" prefix, so
          // "#00FF00" fails and is logged.
          string colorStr = valueChildNode.InnerText.ToUpper();
          int num;
          if (int.TryParse(colorStr, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out num))
          {
            // More than six digits keeps the given alpha, e.g. "80FF0000" has alpha 0x80; six or
            // fewer are made opaque, so "00FF00" becomes opaque green instead of alpha 0.
            classificationValue.colors.ARGB = colorStr.Trim().Length > 6 ? Color.FromArgb(num) : Color.FromArgb(255, Color.FromArgb(num));
            // The Word color is derived separately from the same uppercased string.
            classificationValue.colors.WDColor = ColorHexStrToInt(colorStr);
          }
          else
          {
            WriteLog(LogLevel.INFO, "ERROR: ClassificationValueFromXml: incorrect hex color '" + colorStr + "', using default color");
          }
        }
        else if (valueChildNode.Name == "id")
        {
          classificationValue.id = valueChildNode.InnerText;
        }
        else if (valueChildNode.Name == "mapping")
        {
          foreach (XmlNode mappingChildNode in valueChildNode.ChildNodes)
          {
            if (mappingChildNode.Name == "elem")
            {
              // Each elem under mapping becomes one first/second pair; an elem with neither child
              // still adds a pair with both left at their defaults.
              DependentValue dependentValue = new DependentValue();
              foreach (XmlNode elemNode in mappingChildNode.ChildNodes)
              {
                if (elemNode.Name == "first")
                {
                  dependentValue.first = elemNode.InnerText;
                }
                else if (elemNode.Name == "second")
                {
                  dependentValue.second = elemNode.InnerText;
                }
              }
              classificationValue.mapping.Add(dependentValue);
            }
          }
        }
      }
      return classificationValue;
    }
  }
}

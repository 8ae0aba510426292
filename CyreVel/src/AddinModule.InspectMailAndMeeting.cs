/*
 * Hands an Outlook mail or meeting item to an external agent through the file system, then applies
 * the agent's answer back to the item. Each inspect method saves the item's subject, body and
 * attachments into a fresh inspection directory. It then writes a length-prefixed, NUL-separated
 * request file into mRequestsDirectory and polls for a signal file in the inspection directory
 * before calling WaitForAgent. The response file at the parcel path is then read line by line: it
 * can block the item, supply header lines for the shared mInternetHeaders, set a classification
 * label and policy, and name attachments to swap for their saved copies. mInternetHeaders is
 * cleared at the start of every call, and CleanUpRequest is called from a finally block on every
 * exit path.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using AddinExpress.OL;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System.Xml.Serialization;
using Outlook2007 = Microsoft.Office.Interop.Outlook;

namespace CyreVel
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Returns true only when the agent produced a response file at the parcel path, even if
        /// nothing in it could be applied. False means the mail was released uninspected after a
        /// timeout, a failed wait or an exception. block becomes true only when the response's
        /// first line is _block_. recipientsInfo is filled in when the caller passes null, so the
        /// caller gets the resolved addresses back. policy is overwritten only when the response
        /// carries both a non-empty label line and a policy line.
        /// </summary>
        bool InspectMailItem(Outlook.MailItem mail, Originator originator, ref RecipientsInfo recipientsInfo, ref string policy, out bool block)
        {
            string signalFileFullName = string.Empty;
            // The out parameter is assigned before the try, so every return path leaves it
            // defined, including the early returns below.
            block = false;

            string methodName = "InspectMailItem";
            bool res = false;

            // Both paths start empty so the finally block can pass them to CleanUpRequest even
            // when an exception occurs before they are built; the request path stays empty until
            // the request file is about to be written.
            string inspectorDirectoryFullName = string.Empty;
            string requestFileFullName = string.Empty;

            // Headers from a previous inspection are dropped here, so after this call
            // mInternetHeaders holds only entries taken from this call's response.
            mInternetHeaders.Clear();

            try
            {
                // Each inspection gets its own directory named from the current tick count. It
                // holds the saved subject, body and attachments, the agent's response parcel and
                // the signal file.
                inspectorDirectoryFullName = Path.Combine(mAddinDllDirectory, mInspectionDirPrefix + DateTime.Now.Ticks.ToString());
                Directory.CreateDirectory(inspectorDirectoryFullName);

                // Make sure requests directory exists
                Directory.CreateDirectory(mRequestsDirectory);

                // The same parcel name is used twice: as the request file name in
                // mRequestsDirectory and as the response file name inside the inspection
                // directory. The tick value is read separately for each name, so the directory,
                // parcel and signal suffixes need not match.
                string parcelName = mParcelNamePrefix + DateTime.Now.Ticks.ToString();

                string parcelPath = Path.Combine(inspectorDirectoryFullName, parcelName);

                // Whether this file appears is the first signal polled for below; the same path is
                // then handed to WaitForAgent.
                signalFileFullName = Path.Combine(inspectorDirectoryFullName, "signal" + DateTime.Now.Ticks.ToString());

                // Fields are separated by a single NUL and sit at fixed positions, so each field
                // is followed by delim even when it is empty. Order: prefix, an empty field,
                // response path, signal path, label value, user-modified flag, FROM, TO, CC, BCC,
                // subject text, subject file, body file, then one path per attachment.
                string delim = "\0";
                string parcelInfo = "olk" + delim; // Prefix that specifies that this request came from Outlook, not shell extension
                // This second field is always left empty here.
                parcelInfo += delim;
                parcelInfo += parcelPath + delim;
                parcelInfo += signalFileFullName + delim;

                ClassificationData classification = GetClassification(mail);
                string labelValue = string.Empty;

                if (classification != null)
                {
                    labelValue = classification.labelValue;
                }

                // The label the item already carries, or empty when GetClassification returns
                // null.
                parcelInfo += labelValue + delim;

                string userModified = string.Empty;
                // The flag is "1" only when the item already has a label and the originator is
                // ForcedUser; in every other case an empty field is sent.
                if (labelValue.Length > 0 && originator == Originator.ForcedUser)
                {
                    userModified = "1";
                }
                parcelInfo += userModified + delim;

                // Resolved only when the caller supplied null. Because it is passed by ref, the
                // resolved object flows back to the caller. If it is still null afterwards, the
                // FROM access below throws, the outer catch logs it and the method returns false.
                if (recipientsInfo == null)
                {
                    GetRecipientsInfo(mail, ref recipientsInfo);
                }

                // A missing sender is logged, and the FROM field is still closed by delim so later
                // positions do not shift.
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    WriteLog(LogLevel.SMTPADDRESS, methodName + ": address FROM is empty!");
                }
                else
                {
                    parcelInfo += recipientsInfo.FROM.emailAddress;
                }
                parcelInfo += delim;

                if (recipientsInfo.TO.Count > 0)
                {
                    // RecipientListToString joins the addresses with a comma and a space. CC and
                    // BCC below use the same format and are left empty without a log when they
                    // have no entries.
                    string toAddresses = RecipientListToString(recipientsInfo.TO);
                    WriteLog(LogLevel.DEBUG, methodName + ": address TO: " + toAddresses);
                    parcelInfo += toAddresses;
                }
                else
                {
                    WriteLog(LogLevel.SMTPADDRESS, methodName + ": address TO is empty!");
                }
                parcelInfo += delim;

                if (recipientsInfo.CC.Count > 0)
                {
                    parcelInfo += RecipientListToString(recipientsInfo.CC);
                }
                parcelInfo += delim;

                if (recipientsInfo.BCC.Count > 0)
                {
                    parcelInfo += RecipientListToString(recipientsInfo.BCC);
                }
                parcelInfo += delim;

                // The raw subject goes in its own field, separate from the Subject.txt path sent
                // in the next field.
                if (!string.IsNullOrEmpty(mail.Subject))
                {
                    parcelInfo += mail.Subject;
                }
                parcelInfo += delim;

                // When mEmailBasedClassificationOnly is set, nothing is written to the inspection
                // directory. The subject-file and body fields stay empty and no attachment entries
                // are appended, so the agent gets only the addresses, label and subject text.
                if (!mEmailBasedClassificationOnly)
                {
                    // A subject of one character or less is not saved to a file, although it was
                    // still sent in the subject field above.
                    if (mail.Subject != null && mail.Subject.Length > 1)
                    {
                        string mailSubjectPath = Path.Combine(inspectorDirectoryFullName, "Subject.txt");
                        File.WriteAllText(mailSubjectPath, mail.Subject);
                        parcelInfo += mailSubjectPath;
                    }
                }
                parcelInfo += delim;

                if (!mEmailBasedClassificationOnly)
                {
                    WriteLog(LogLevel.DEBUG, "BodyFormat: " + mail.BodyFormat.ToString());

                    // Each format yields at most one body path: plain or unspecified text as
                    // Body.txt, HTML as Body.html, and rich text as Body.rtf through the Word
                    // editor. Any other format leaves the body field empty.
                    switch (mail.BodyFormat)
                    {
                        case Outlook.OlBodyFormat.olFormatPlain:
                        case Outlook.OlBodyFormat.olFormatUnspecified:
                            // Bodies of length 0 or 1 are skipped and the body field stays empty.
                            if (mail.Body != null && mail.Body.Length > 1)
                            {
                                string bodyTxtPath = Path.Combine(inspectorDirectoryFullName, "Body.txt");
                                File.WriteAllText(bodyTxtPath, mail.Body);
                                parcelInfo += bodyTxtPath;
                            }
                            break;
                        case Outlook.OlBodyFormat.olFormatHTML:
                                // The whole item is also saved as item.msg in the inspection
                                // directory, but the variable is then reused and only the
                                // Body.html path goes into the request.
                                string msgPath = Path.Combine(inspectorDirectoryFullName, "item.msg");
                                mail.SaveAs(msgPath);
                            msgPath = Path.Combine(inspectorDirectoryFullName, "Body.html");
                            File.WriteAllText(msgPath, mail.HTMLBody);
                            parcelInfo += msgPath;
                            break;
                        case Outlook.OlBodyFormat.olFormatRichText:
                            // Rich-text bodies are taken from the inspector's Word editor and
                            // saved as RTF through IPersistFile. If WordEditor is not a Word
                            // document, the cast yields null and Save throws; the error is logged
                            // and the body field stays empty without aborting the request.
                            Outlook.Inspector mailInspector = null;
                            Microsoft.Office.Interop.Word.Document wordDoc = null;
                            System.Runtime.InteropServices.ComTypes.IPersistFile persistFile = null;
                            try
                            {
                                mailInspector = mail.GetInspector;
                                wordDoc = mailInspector.WordEditor as Microsoft.Office.Interop.Word.Document;

                                string rtfFullName = Path.Combine(inspectorDirectoryFullName, "Body.rtf");
                                // Casting a COM wrapper to another COM interface returns the same
                                // wrapper object, which is why the finally block compares
                                // references before releasing.
                                persistFile = (System.Runtime.InteropServices.ComTypes.IPersistFile)wordDoc;
                                persistFile.Save(rtfFullName, false);
                                parcelInfo += rtfFullName;
                            }
                            catch (System.Exception e)
                            {
                                WriteLog(LogLevel.EXCEPTION, methodName + "-4: " + e.Message);
                            }
                            finally
                            {
                                // The reference check stops the same wrapper from being released
                                // twice, once as persistFile and again as wordDoc; the three
                                // objects are released in reverse order of acquisition.
                                if (persistFile != null && !object.ReferenceEquals(persistFile, wordDoc)) Marshal.ReleaseComObject(persistFile);
                                if (wordDoc != null) Marshal.ReleaseComObject(wordDoc);
                                if (mailInspector != null) Marshal.ReleaseComObject(mailInspector);
                            }
                            break;
                        default:
                            break;
                    }
                }
                parcelInfo += delim;

                // Position k holds the saved path of Outlook attachment k+1, or null when that
                // attachment failed to save. The response's attachment indexes are looked up in
                // this list, so the list must stay aligned with the attachment order even when
                // saving fails.
                List<string> inspectedAttachmentPaths = new List<string>();
                if (!mEmailBasedClassificationOnly)
                {
                    Outlook.Attachments mailAttachments = null;
                    try
                    {
                        mailAttachments = mail.Attachments;
                        if (mailAttachments.Count > 0)
                        {
                            // Supplies the save path for each attachment inside the inspection
                            // directory, based on the attachment's file name.
                            OriginalAttachmentNames attNames = new OriginalAttachmentNames(inspectorDirectoryFullName);

                            // Outlook attachment collections are indexed from 1 to Count, not from
                            // 0.
                            for (int i = 1; i <= mailAttachments.Count; i++)
                            {
                                Outlook.Attachment attachment = null;
                                try
                                {
                                    attachment = mailAttachments[i];
                                    // The mask test avoids building the log message, and reading
                                    // the extra attachment properties, when DEBUG logging is off.
                                    if ((mLogLevel & LogLevel.DEBUG) != 0) WriteLog(LogLevel.DEBUG, methodName + ": attachment.Index=" + attachment.Index + ", attachment.Type=" + attachment.Type.ToString() + ", attachment.FileName=" + attachment.FileName);
                                    string path = attNames.CreateSaveAsPath(attachment.FileName);
                                    attachment.SaveAsFile(path);
                                    // Each attachment adds its path followed by delim, so a
                                    // request with attachments ends with a delim after the last
                                    // path.
                                    parcelInfo += path;
                                    parcelInfo += delim;
                                    inspectedAttachmentPaths.Add(path);
                                }
                                catch (System.Exception e)
                                {
                                    // A failed attachment still adds an empty field and a null
                                    // list entry, so both the request and the list keep one slot
                                    // per Outlook attachment.
                                    WriteLog(LogLevel.EXCEPTION, methodName + "-5: " + e.Message);
                                    parcelInfo += delim;
                                    inspectedAttachmentPaths.Add(null);
                                }
                                finally
                                {
                                    if (attachment != null) Marshal.ReleaseComObject(attachment);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // A failure reading the collection or its Count skips all remaining
                        // attachments, but the request is still sent with whatever was gathered so
                        // far.
                        WriteLog(LogLevel.EXCEPTION, methodName + "-6: " + e.Message);
                    }
                    finally
                    {
                        if (mailAttachments != null) Marshal.ReleaseComObject(mailAttachments);
                    }
                }

                // The request file is the only file written outside the inspection directory; its
                // path is passed to CleanUpRequest in the finally block.
                requestFileFullName = Path.Combine(mRequestsDirectory, parcelName);
                using (FileStream f = System.IO.File.Create(requestFileFullName))
                {
                    // File layout: a 4-byte length from BitConverter in machine byte order, then
                    // the text as UTF-16 little-endian. The length includes the header itself. For
                    // example, 100 characters give 200 bytes and a header value of 204, which
                    // equals the file size.
                    byte[] bytes = Encoding.Unicode.GetBytes(parcelInfo);
                    byte[] headerBytes = System.BitConverter.GetBytes(4 + bytes.Length);
                    f.Write(headerBytes, 0, headerBytes.Length);
                    f.Write(bytes, 0, bytes.Length);
                }

                WriteLog(LogLevel.INFO, methodName + ": request sent");

                // Polls up to 10 times, 500 ms apart, giving about five seconds for the signal
                // file to appear. After the loop, trs1 holds the tries left: found on the first
                // check leaves 9, found on the tenth leaves 0, and a timeout ends at -1, which is
                // handled before the log below.
                int trs1 = 10;
                bool signalFileFound = false;
                while (trs1-- > 0)
                {
                    System.Threading.Thread.Sleep(500);
                    if (File.Exists(signalFileFullName))
                    {
                        signalFileFound = true;
                        break;
                    }
                }

                // Without the first signal, the method returns false with block still false, and
                // the finally block still calls CleanUpRequest.
                if (!signalFileFound)
                {
                    WriteLog(LogLevel.DEBUG, methodName + ": no first signal, releasing without inspection");
                    return res;
                }

                WriteLog(LogLevel.DEBUG, methodName + ": trs1 = " + trs1.ToString());

                bool waitResult = false;
                try
                {
                    // WaitForAgent runs on a thread-pool task while this thread blocks on Result.
                    // An exception from it arrives as an AggregateException, whose message is
                    // logged, and waitResult stays false.
                    waitResult = Task.Run(() => WaitForAgent(signalFileFullName)).Result;
                }
                catch (System.Exception e)
                {
                    WriteLog(LogLevel.EXCEPTION, methodName + "-waitTask: " + e.Message);
                }

                // Success needs both a true wait result and a response file at parcelPath; if
                // either is missing, res stays false and only a log line is written.
                if (waitResult)
                {
                    if (File.Exists(parcelPath))
                    {
                        WriteLog(LogLevel.INFO, methodName + ": got response");
                        // res is set before parsing, so a malformed or partly applied response
                        // still makes the method return true.
                        res = true;

                        try
                        {
                            int policyNameIndex = 0;
                            int guidIndex = 1;
                            int policyGuidIndex = 2;

                            int classificationIndex = 3;
                            int policyIndex = 4;
                            int attStartIndex = 5;

                            string[] parcelLines = File.ReadAllLines(parcelPath);
                            if (parcelLines != null && parcelLines.Length > 0)
                            {
                                // A first line of exactly _block_ short-circuits the rest. No
                                // headers, label or attachment changes are applied; the method
                                // returns true with block set, and the finally block still runs.
                                if (parcelLines[0].Length > 0 && parcelLines[0] == "_block_")
                                {
                                    block = true;
                                    return res;
                                }

                                if (parcelLines.Length > policyNameIndex && parcelLines[policyNameIndex].Length > 0)
                                {
                                    // The line is split at its first colon and both sides are
                                    // trimmed. For example, "X-Label : Secret" gives the key
                                    // X-Label and the value Secret, and a line ending in a colon
                                    // gives an empty value. A line with no colon is only logged.
                                    int delimPos = parcelLines[policyNameIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[policyNameIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[policyNameIndex].Length)
                                        {
                                            value = parcelLines[policyNameIndex].Substring(delimPos + 1).Trim();
                                        }
                                        mInternetHeaders.Add(key, value);
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong Internet header format");
                                    }
                                }

                                // The second line is parsed exactly like the first and added to
                                // mInternetHeaders even when its value is empty.
                                if (parcelLines.Length > guidIndex && parcelLines[guidIndex].Length > 0)
                                {
                                    int delimPos = parcelLines[guidIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[guidIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[guidIndex].Length)
                                        {
                                            value = parcelLines[guidIndex].Substring(delimPos + 1).Trim();
                                        }
                                        mInternetHeaders.Add(key, value);
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong Guid header format");
                                    }
                                }

                                if (parcelLines.Length > policyGuidIndex && parcelLines[policyGuidIndex].Length > 0)
                                {
                                    int delimPos = parcelLines[policyGuidIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[policyGuidIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[policyGuidIndex].Length)
                                        {
                                            value = parcelLines[policyGuidIndex].Substring(delimPos + 1).Trim();
                                        }

                                        // Unlike the first two header lines, this value is sent as
                                        // Base64 of its UTF-8 bytes; for example, Confidential
                                        // becomes Q29uZmlkZW50aWFs. An empty value encodes to an
                                        // empty string, so an empty value or an empty key means
                                        // this header is skipped.
                                        value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                                        if (key.Length > 0 && value.Length > 0)
                                        {
                                            mInternetHeaders.Add(key, value);
                                        }
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong Policy name header format");
                                    }
                                }

                                if (parcelLines.Length > classificationIndex)
                                {
                                    // An empty label line leaves the item's existing
                                    // classification and the caller's policy untouched, even if a
                                    // policy line follows.
                                    string labelName = parcelLines[classificationIndex];
                                    if (labelName.Length > 0)
                                    {
                                        classification = new ClassificationData();
                                        // The label name comes from mClassificationCfg under
                                        // mSettingsLock, while the label value comes from the
                                        // response.
                                        lock (mSettingsLock)
                                            classification.labelName = mClassificationCfg.mainLabelName;
                                        classification.labelValue = labelName;
                                        // This new ClassificationData replaces the one read at the
                                        // start of the method and is passed to SetClassification
                                        // together with the mail.
                                        SetClassification(mail, classification);
                                        if (parcelLines.Length > policyIndex)
                                        {
                                            policy = parcelLines[policyIndex];
                                        }
                                    }
                                }

                                // Attachment replacement runs only when at least one line follows
                                // the policy line.
                                if (parcelLines.Length > attStartIndex)
                                {
                                    Outlook.Attachments mailAttachments = null;
                                    try
                                    {
                                        mailAttachments = mail.Attachments;
                                        if (mailAttachments != null && mailAttachments.Count > 0)
                                        {
                                            // Lines are walked from last to first. When the
                                            // indexes are listed in ascending order, removing a
                                            // higher position first keeps the positions still to
                                            // be processed unchanged.
                                            for (int i = parcelLines.Length - 1; i >= attStartIndex; i--)
                                            {
                                                int attIndex;
                                                // Lines that do not parse as integers, such as blank
                                                // trailing lines, are skipped.
                                                if (int.TryParse(parcelLines[i], out attIndex))
                                                {
                                                    // A null entry means the attachment was not saved
                                                    // during inspection, so there is no file to put
                                                    // back; the original is left in place.
                                                    if (inspectedAttachmentPaths[attIndex] == null)
                                                    {
                                                        WriteLog(LogLevel.EXCEPTION, methodName + ": inspectedAttachmentPaths[attIndex] == null !!!");
                                                        continue;
                                                    }

                                                    try
                                                    {
                                                        // Response indexes are zero-based while Outlook's
                                                        // are one-based, so index 0 removes attachment 1.
                                                        // The replacement is added by value from the file
                                                        // saved at that list position, so whatever that file
                                                        // holds now stands in for the original.
                                                        mailAttachments.Remove(attIndex + 1);

                                                        Outlook.Attachment newAttachment = mailAttachments.Add(inspectedAttachmentPaths[attIndex], Outlook.OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                                                        if (newAttachment != null)
                                                        {
                                                            Marshal.ReleaseComObject(newAttachment);
                                                            WriteLog(LogLevel.INFO, methodName + ": Attachment replaced");
                                                        }
                                                        else
                                                        {
                                                            WriteLog(LogLevel.INFO, methodName + ": Could not replace attachment!");
                                                        }
                                                    }
                                                    catch (System.Exception e)
                                                    {
                                                        // A failure on one attachment is logged, and the
                                                        // loop continues with the next index.
                                                        WriteLog(LogLevel.EXCEPTION, methodName + " (ex2): " + e.Message);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        // Reached when the collection cannot be read, or when an
                                        // index falls outside inspectedAttachmentPaths; the list
                                        // is empty when mEmailBasedClassificationOnly is set.
                                        // Either way, the rest of the replacement loop is
                                        // abandoned.
                                        WriteLog(LogLevel.EXCEPTION, methodName + " (ex1): " + e.Message);
                                    }
                                    finally
                                    {
                                        if (mailAttachments != null) Marshal.ReleaseComObject(mailAttachments);
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Parsing failures are logged here, while headers, label or attachment
                            // changes applied before the failure remain and res stays true.
                            WriteLog(LogLevel.EXCEPTION, methodName + "-7: " + e.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, methodName + ": no response!");
                    }
                }
                else
                {
                    WriteLog(LogLevel.INFO, methodName + ": no second signal, releasing without inspection");
                }
            }
            catch (System.Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, methodName + ": " + e.Message);
            }
            finally
            {
                // Runs on every exit, including the no-signal and _block_ returns.
                // requestFileFullName is still an empty string if the exception happened before
                // the request file path was built.
                CleanUpRequest(inspectorDirectoryFullName, requestFileFullName);
            }

            return res;
        }

        /// <summary>
        /// Uses the same request and response protocol as InspectMailItem, but for meeting items.
        /// It differs in three places: the subject field also carries the meeting location, and the
        /// body is exported as RTF through the inspector's Word editor whatever its format. In
        /// addition, a label from the response is also passed to
        /// UpdateAssociatedAppointmentClassification.
        /// </summary>
        bool InspectMeetingItem(Outlook.MeetingItem meeting, Originator originator, ref RecipientsInfo recipientsInfo, ref string policy, out bool block)
        {
            string signalFileFullName = string.Empty;
            block = false;

            string methodName = "InspectMeetingItem";
            bool res = false;

            string inspectorDirectoryFullName = string.Empty;
            string requestFileFullName = string.Empty;

            // Cleared for the same reason as in InspectMailItem, so only this response's header
            // lines end up in mInternetHeaders.
            mInternetHeaders.Clear();

            try
            {
                // The inspection directory, parcel name and signal path follow the mail scheme,
                // each using its own DateTime.Now.Ticks reading.
                inspectorDirectoryFullName = Path.Combine(mAddinDllDirectory, mInspectionDirPrefix + DateTime.Now.Ticks.ToString());
                Directory.CreateDirectory(inspectorDirectoryFullName);

                // Make sure requests directory exists
                Directory.CreateDirectory(mRequestsDirectory);

                string parcelName = mParcelNamePrefix + DateTime.Now.Ticks.ToString();

                string parcelPath = Path.Combine(inspectorDirectoryFullName, parcelName);

                signalFileFullName = Path.Combine(inspectorDirectoryFullName, "signal" + DateTime.Now.Ticks.ToString());

                // The request carries the same NUL-separated fields, in the same order, as the
                // mail request.
                string delim = "\0";
                string parcelInfo = "olk" + delim; // Prefix that specifies that this request came from Outlook, not shell extension
                parcelInfo += delim;
                parcelInfo += parcelPath + delim;
                parcelInfo += signalFileFullName + delim;

                ClassificationData classification = GetClassification(meeting);
                string labelValue = string.Empty;

                if (classification != null)
                {
                    labelValue = classification.labelValue;
                }

                parcelInfo += labelValue + delim;

                string userModified = string.Empty;
                // Set to "1" only for an existing label combined with the ForcedUser originator,
                // as for mail.
                if (labelValue.Length > 0 && originator == Originator.ForcedUser)
                {
                    userModified = "1";
                }
                parcelInfo += userModified + delim;

                if (recipientsInfo == null)
                {
                    // Filled in only when the caller passed null; the resolved object is returned
                    // to the caller through ref.
                    GetRecipientsInfo(meeting, ref recipientsInfo);
                }

                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    WriteLog(LogLevel.SMTPADDRESS, methodName + ": address FROM is empty!");
                }
                else
                {
                    parcelInfo += recipientsInfo.FROM.emailAddress;
                }
                parcelInfo += delim;

                if (recipientsInfo.TO.Count > 0)
                {
                    string toAddresses = RecipientListToString(recipientsInfo.TO);

                    WriteLog(LogLevel.DEBUG, methodName + ": address TO: " + toAddresses);
                    parcelInfo += toAddresses;
                }
                else
                {
                    WriteLog(LogLevel.SMTPADDRESS, methodName + ": address TO is empty!");
                }
                parcelInfo += delim;

                if (recipientsInfo.CC.Count > 0)
                {
                    parcelInfo += RecipientListToString(recipientsInfo.CC);
                }
                parcelInfo += delim;

                if (recipientsInfo.BCC.Count > 0)
                {
                    parcelInfo += RecipientListToString(recipientsInfo.BCC);
                }
                parcelInfo += delim;

                if (!string.IsNullOrEmpty(meeting.Subject))
                {
                    parcelInfo += meeting.Subject;
                }

                // The location is appended to the subject field after a newline. For example,
                // subject Review with location Room 4 sends "Review\nLocation: Room 4" as a single
                // field, while Subject.txt below holds only the subject.
                string mettingLocation = GetMeetingLocation(meeting);
                if (!string.IsNullOrEmpty(mettingLocation))
                {
                    parcelInfo += "\nLocation: " + mettingLocation;
                }
                parcelInfo += delim;

                // With mEmailBasedClassificationOnly set, the subject-file, body and attachment
                // parts are skipped here just as for mail.
                if (!mEmailBasedClassificationOnly)
                {
                    if (meeting.Subject != null && meeting.Subject.Length > 1)
                    {
                        string mailSubjectPath = Path.Combine(inspectorDirectoryFullName, "Subject.txt");
                        File.WriteAllText(mailSubjectPath, meeting.Subject);
                        parcelInfo += mailSubjectPath;
                    }
                }
                parcelInfo += delim;

                // Meeting bodies do not go through the BodyFormat switch; they are always saved as
                // Body.rtf through the Word editor, and any error leaves the body field empty.
                if (!mEmailBasedClassificationOnly)
                {
                    Outlook.Inspector meetingInspector = null;
                    Microsoft.Office.Interop.Word.Document wordDoc = null;
                    System.Runtime.InteropServices.ComTypes.IPersistFile persistFile = null;
                    try
                    {
                        meetingInspector = meeting.GetInspector;
                        wordDoc = meetingInspector.WordEditor as Microsoft.Office.Interop.Word.Document;

                        string rtfFullName = Path.Combine(inspectorDirectoryFullName, "Body.rtf");
                        persistFile = (System.Runtime.InteropServices.ComTypes.IPersistFile)wordDoc;
                        persistFile.Save(rtfFullName, false);
                        parcelInfo += rtfFullName;
                    }
                    catch (System.Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, methodName + "-4: " + e.Message);
                    }
                    finally
                    {
                        // The reference check again avoids releasing the same wrapper twice, once
                        // through each variable.
                        if (persistFile != null && !object.ReferenceEquals(persistFile, wordDoc)) Marshal.ReleaseComObject(persistFile);
                        if (wordDoc != null) Marshal.ReleaseComObject(wordDoc);
                        if (meetingInspector != null) Marshal.ReleaseComObject(meetingInspector);
                    }
                }
                parcelInfo += delim;

                // The alignment rule is the same as for mail: position k matches Outlook
                // attachment k+1, with null marking a failed save.
                List<string> inspectedAttachmentPaths = new List<string>();
                if (!mEmailBasedClassificationOnly)
                {
                    Outlook.Attachments mailAttachments = null;
                    try
                    {
                        mailAttachments = meeting.Attachments;
                        if (mailAttachments.Count > 0)
                        {
                            OriginalAttachmentNames attNames = new OriginalAttachmentNames(inspectorDirectoryFullName);

                            // The loop is 1-based as for mail; a failed attachment adds an empty
                            // field and a null entry so positions stay in step.
                            for (int i = 1; i <= mailAttachments.Count; i++)
                            {
                                Outlook.Attachment attachment = null;
                                try
                                {
                                    attachment = mailAttachments[i];
                                    string path = attNames.CreateSaveAsPath(attachment.FileName);
                                    attachment.SaveAsFile(path);
                                    parcelInfo += path;
                                    parcelInfo += delim;
                                    inspectedAttachmentPaths.Add(path);
                                }
                                catch (System.Exception e)
                                {
                                    WriteLog(LogLevel.EXCEPTION, methodName + "-5: " + e.Message);
                                    parcelInfo += delim;
                                    inspectedAttachmentPaths.Add(null);
                                }
                                finally
                                {
                                    if (attachment != null) Marshal.ReleaseComObject(attachment);
                                }
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        WriteLog(LogLevel.EXCEPTION, methodName + "-6: " + e.Message);
                    }
                    finally
                    {
                        if (mailAttachments != null) Marshal.ReleaseComObject(mailAttachments);
                    }
                }

                // The request is written with the same 4-byte length header, which counts itself,
                // followed by UTF-16 little-endian text as the mail request.
                requestFileFullName = Path.Combine(mRequestsDirectory, parcelName);
                using (FileStream f = System.IO.File.Create(requestFileFullName))
                {
                    byte[] bytes = Encoding.Unicode.GetBytes(parcelInfo);
                    byte[] headerBytes = System.BitConverter.GetBytes(4 + bytes.Length);
                    f.Write(headerBytes, 0, headerBytes.Length);
                    f.Write(bytes, 0, bytes.Length);
                }

                WriteLog(LogLevel.INFO, methodName + ": request sent");

                // Same five-second poll: up to 10 checks 500 ms apart, after which trs1 holds the
                // tries left.
                int trs1 = 10;
                bool signalFileFound = false;
                while (trs1-- > 0)
                {
                    System.Threading.Thread.Sleep(500);
                    if (File.Exists(signalFileFullName))
                    {
                        signalFileFound = true;
                        break;
                    }
                }

                // Without the first signal, the method returns false and block stays false;
                // cleanup still runs in finally.
                if (!signalFileFound)
                {
                    WriteLog(LogLevel.DEBUG, methodName + ": no first signal, releasing without inspection");
                    return res;
                }

                WriteLog(LogLevel.DEBUG, methodName + ": trs1 = " + trs1.ToString());

                bool waitResult = false;
                try
                {
                    // Blocks on WaitForAgent running on a thread-pool task; any failure is logged
                    // and counts as no second signal.
                    waitResult = Task.Run(() => WaitForAgent(signalFileFullName)).Result;
                }
                catch (System.Exception e)
                {
                    WriteLog(LogLevel.EXCEPTION, methodName + "-waitTask: " + e.Message);
                }

                if (waitResult)
                {
                    if (File.Exists(parcelPath))
                    {
                        WriteLog(LogLevel.INFO, methodName + ": got response");
                        // Set before parsing, so any response file found makes the method return
                        // true.
                        res = true;

                        try
                        {
                            int policyNameIndex = 0;
                            int guidIndex = 1;
                            int policyGuidIndex = 2;

                            int classificationIndex = 3;
                            int policyIndex = 4;
                            int attStartIndex = 5;

                            string[] parcelLines = File.ReadAllLines(parcelPath);
                            if (parcelLines != null && parcelLines.Length > 0)
                            {
                                // _block_ on the first line skips every later step, including the
                                // appointment update.
                                if (parcelLines[0].Length > 0 && parcelLines[0] == "_block_")
                                {
                                    block = true;
                                    return res;
                                }

                                // Split at the first colon and trimmed on both sides; a line
                                // without a colon is only logged.
                                if (parcelLines.Length > policyNameIndex && parcelLines[policyNameIndex].Length > 0)
                                {
                                    int delimPos = parcelLines[policyNameIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[policyNameIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[policyNameIndex].Length)
                                        {
                                            value = parcelLines[policyNameIndex].Substring(delimPos + 1).Trim();
                                        }
                                        mInternetHeaders.Add(key, value);
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong Internet header format");
                                    }
                                }

                                if (parcelLines.Length > guidIndex && parcelLines[guidIndex].Length > 0)
                                {
                                    int delimPos = parcelLines[guidIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[guidIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[guidIndex].Length)
                                        {
                                            value = parcelLines[guidIndex].Substring(delimPos + 1).Trim();
                                        }
                                        mInternetHeaders.Add(key, value);
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong Guid header format");
                                    }
                                }

                                if (parcelLines.Length > policyGuidIndex && parcelLines[policyGuidIndex].Length > 0)
                                {
                                    int delimPos = parcelLines[policyGuidIndex].IndexOf(':');
                                    if (delimPos >= 0)
                                    {
                                        string key = parcelLines[policyGuidIndex].Substring(0, delimPos).Trim();
                                        string value = string.Empty;
                                        if (delimPos + 1 < parcelLines[policyGuidIndex].Length)
                                        {
                                            value = parcelLines[policyGuidIndex].Substring(delimPos + 1).Trim();
                                        }

                                        // Base64 of the UTF-8 bytes as for mail; an empty key or
                                        // value drops this header.
                                        value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                                        if (key.Length > 0 && value.Length > 0)
                                        {
                                            mInternetHeaders.Add(key, value);
                                        }
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, methodName + ": ERROR: Wrong policy name header format");
                                    }
                                }

                                if (parcelLines.Length > classificationIndex)
                                {
                                    // An empty label line leaves the classification, the policy
                                    // and the associated appointment unchanged.
                                    string labelName = parcelLines[classificationIndex];
                                    if (labelName.Length > 0)
                                    {
                                        classification = new ClassificationData();
                                        lock (mSettingsLock)
                                            classification.labelName = mClassificationCfg.mainLabelName;
                                        classification.labelValue = labelName;
                                        SetClassification(meeting, classification);
                                        if (parcelLines.Length > policyIndex)
                                        {
                                            policy = parcelLines[policyIndex];
                                        }

                                        // Runs only when the response supplied a non-empty label,
                                        // after SetClassification on the meeting, so the
                                        // appointment gets the same ClassificationData.
                                        UpdateAssociatedAppointmentClassification(meeting, classification);

                                    }
                                }

                                if (parcelLines.Length > attStartIndex)
                                {
                                    Outlook.Attachments mailAttachments = null;
                                    try
                                    {
                                        mailAttachments = meeting.Attachments;
                                        if (mailAttachments != null && mailAttachments.Count > 0)
                                        {
                                            // Walks from the last line down, so that when indexes
                                            // are listed in ascending order, each removal leaves
                                            // lower positions valid.
                                            for (int i = parcelLines.Length - 1; i >= attStartIndex; i--)
                                            {
                                                int attIndex;
                                                if (int.TryParse(parcelLines[i], out attIndex))
                                                {
                                                    if (inspectedAttachmentPaths[attIndex] == null)
                                                    {
                                                        WriteLog(LogLevel.EXCEPTION, methodName + ": inspectedAttachmentPaths[attIndex] == null !!!");
                                                        continue;
                                                    }

                                                    try
                                                    {
                                                        // A zero-based response index maps to Outlook
                                                        // position index + 1. The saved file at that list
                                                        // position is re-added by value in place of the
                                                        // original.
                                                        mailAttachments.Remove(attIndex + 1);

                                                        Outlook.Attachment newAttachment = mailAttachments.Add(inspectedAttachmentPaths[attIndex], Outlook.OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                                                        if (newAttachment != null)
                                                        {
                                                            Marshal.ReleaseComObject(newAttachment);
                                                            WriteLog(LogLevel.INFO, methodName + ": Attachment replaced");
                                                        }
                                                        else
                                                        {
                                                            WriteLog(LogLevel.INFO, methodName + ": Could not replace attachment!");
                                                        }
                                                    }
                                                    catch (System.Exception e)
                                                    {
                                                        WriteLog(LogLevel.EXCEPTION, methodName + " (ex2): " + e.Message);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        // Reached when the collection cannot be read or an index
                                        // falls outside inspectedAttachmentPaths, which ends the
                                        // replacement loop.
                                        WriteLog(LogLevel.EXCEPTION, methodName + " (ex1): " + e.Message);
                                    }
                                    finally
                                    {
                                        if (mailAttachments != null) Marshal.ReleaseComObject(mailAttachments);
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            WriteLog(LogLevel.EXCEPTION, methodName + "-7: " + e.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, methodName + ": no response!");
                    }
                }
                else
                {
                    WriteLog(LogLevel.INFO, methodName + ": no second signal, releasing without inspection");
                }
            }
            catch (System.Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, methodName + ": " + e.Message);
            }
            finally
            {
                // CleanUpRequest receives both paths on every exit, including the early returns.
                CleanUpRequest(inspectorDirectoryFullName, requestFileFullName);
            }

            return res;
        }

        /// <summary>
        /// Joins the emailAddress of each entry with a comma and a space and no trailing separator.
        /// For example, alpha and beta give "alpha, beta", a single entry gives just its address,
        /// and an empty list gives an empty string.
        /// </summary>
        private string RecipientListToString(List<RECIPIENT> recipients)
        {
            string addrFields = string.Empty;

            foreach (var addr in recipients)
            {
                // The separator is added only once something has been written, so the result never
                // starts or ends with a comma when every address is non-empty.
                if (addrFields.Length > 0)
                {
                    addrFields += ", ";
                }
                addrFields += addr.emailAddress;
            }

            return addrFields;
        }
    }
}

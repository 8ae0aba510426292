/*
 * Sends an Outlook appointment to an external inspection agent through files and applies the
 * agent's reply. InspectAppointmentItem copies the subject, the body as RTF and each attachment
 * into a new per-request directory. It then writes a length-prefixed, NUL-separated request into
 * the requests directory and waits on a signal file: first for it to appear, then, through
 * WaitForAgent and WaitFor, for it to grow until its last byte is zero. The reply file can block
 * the item, supply headers kept in mInternetHeaders, set a new label and policy, and list
 * attachments to reattach. The other methods post a user classification event as JSON and build
 * and handle the inline-response ribbon menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AddinExpress.MSO;

namespace CyreVel
{
    #region AddinModule class

    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Returns true once the agent's reply file exists after the second signal, even if reading
        /// that reply fails later. It returns false when either wait times out or an error occurs,
        /// and then the appointment is left as it was. block becomes true only when the first reply
        /// line is "_block_". recipientsInfo is filled in when null. policy is overwritten only
        /// when the reply carries a label. The finally block runs CleanUpRequest on every path,
        /// including the early returns.
        /// </summary>
        internal bool InspectAppointmentItem(Microsoft.Office.Interop.Outlook.AppointmentItem appointment, Originator originator, ref RecipientsInfo recipientsInfo, ref string policy, out bool block)
        {
            string signalFileFullName;

            // block is set before anything can throw, so every exit reports false unless the reply
            // explicitly says block.
            block = false;
            string traceStr = "InspectAppointmentItem";
            bool res = false;
            string reqFullDirectory = string.Empty;
            string reqFullName = string.Empty;
            // The headers are cleared at the start of every call, so a timeout or failure leaves
            // them empty rather than holding the previous item's headers.
            mInternetHeaders.Clear();
            try
            {

                // DateTime.Now.Ticks makes the per-request directory name unique. It holds the
                // reply file, the signal file, Subject.txt, Body.rtf and the saved attachments,
                // and all of it is removed by CleanUpRequest.
                reqFullDirectory = System.IO.Path.Combine(mAddinDllDirectory, mInspectionDirPrefix + System.DateTime.Now.Ticks.ToString());
                System.IO.Directory.CreateDirectory(reqFullDirectory);
                // The requests directory must exist before File.Create runs at the end, or that
                // call throws.
                System.IO.Directory.CreateDirectory(mRequestsDirectory);

                // The same short name is used for the reply file inside the per-request directory
                // and for the request file in the requests directory.
                string reqShortName = (mParcelNamePrefix + System.DateTime.Now.Ticks.ToString());
                string inspectedMessageFullName = System.IO.Path.Combine(reqFullDirectory, reqShortName);
                // The agent creates this file as its first signal and later appends to it. WaitFor
                // treats a zero last byte as the end of the work.
                signalFileFullName = System.IO.Path.Combine(reqFullDirectory, "signal" + System.DateTime.Now.Ticks.ToString());

                // Fields are joined with NUL in a fixed order: "olk", a reserved empty field,
                // reply path, signal path, previous label, forced flag, FROM, TO, CC, BCC, subject
                // text, subject file, body file, then one field per attachment. Empty fields still
                // get their separator, so each position stays fixed.
                string SEPARATOR = "\0";
                string req = "olk" + SEPARATOR;
                req = req + SEPARATOR; // reserved
                req = req + inspectedMessageFullName + SEPARATOR;
                req = req + signalFileFullName + SEPARATOR;

                ClassificationData classificationData = GetClassification(appointment);

                // When the appointment has no classification, the label field is empty, and the
                // forced flag below is then also empty.
                string prevClassificationLabelValue = string.Empty;
                if (classificationData != null)
                {
                    prevClassificationLabelValue = classificationData.labelValue;
                }
                req = req + prevClassificationLabelValue + SEPARATOR;
                string forcedUserClassificationFlag = string.Empty;
                // The flag is "1" only when an existing label is present and the originator is
                // ForcedUser. With no label and ForcedUser, the field is still empty.
                if (prevClassificationLabelValue.Length > 0 && originator == Originator.ForcedUser)
                {
                    forcedUserClassificationFlag = "1";
                }
                req = req + forcedUserClassificationFlag + SEPARATOR;

                // recipientsInfo is passed by ref, so recipients collected here go back to the
                // caller and can be reused by later calls such as SendUserClassificationEvent.
                if (recipientsInfo == null)
                {
                    GetRecipientsInfo(appointment, ref recipientsInfo);
                }

                // An empty FROM is only logged. The field stays empty and the separator is still
                // appended after it.
                if (string.IsNullOrEmpty(recipientsInfo.FROM.emailAddress))
                {
                    WriteLog(LogLevel.SMTPADDRESS, traceStr + ": address FROM is empty!");
                }
                else
                {
                    req = req + recipientsInfo.FROM.emailAddress;
                }
                req = req + SEPARATOR;

                if (recipientsInfo.TO.Count > 0)
                {
                    // The TO list is turned into a string once and used for both the debug log and
                    // the request.
                    var toStr = RecipientListToString(recipientsInfo.TO);
                    WriteLog(LogLevel.DEBUG, traceStr + ": address TO: " + toStr);
                    req = req + toStr;
                }
                else
                {
                    WriteLog(LogLevel.SMTPADDRESS, traceStr + ": address TO is empty!");
                }

                req = req + SEPARATOR;
                if (recipientsInfo.CC.Count > 0)
                {
                    req = req + RecipientListToString(recipientsInfo.CC);
                }
                req = req + SEPARATOR;
                if (recipientsInfo.BCC.Count > 0)
                {
                    req = req + RecipientListToString(recipientsInfo.BCC);
                }
                req = req + SEPARATOR;

                // The subject text field always starts with "Canceled: ", even when the subject is
                // empty. For subject "Review" and location "Room 4" it reads "Canceled:
                // Review\nLocation: Room 4".
                req += "Canceled: ";
                if (!String.IsNullOrEmpty(appointment.Subject))
                    req += appointment.Subject;
                if (!String.IsNullOrEmpty(appointment.Location))
                    req += "\nLocation: " + appointment.Location;
                req += SEPARATOR;
                // Subject.txt is written only when content inspection is on and the subject has at
                // least two characters. A one-character subject leaves the subject-file field
                // empty.
                if (!mEmailBasedClassificationOnly && appointment.Subject != null && appointment.Subject.Length > 1)
                {
                    string subjectFile = System.IO.Path.Combine(reqFullDirectory, "Subject.txt");
                    System.IO.File.WriteAllText(subjectFile, appointment.Subject);
                    req = req + subjectFile;
                }
                req += SEPARATOR;

                // The body is saved as RTF through the Word editor of the appointment's inspector,
                // cast to IPersistFile. On failure the "-4" message is logged, the body field
                // stays empty, and the separator below keeps later positions aligned.
                if (!mEmailBasedClassificationOnly)
                {
                    Microsoft.Office.Interop.Outlook.Inspector inspector = null;
                    Microsoft.Office.Interop.Word.Document wordDoc = null;
                    System.Runtime.InteropServices.ComTypes.IPersistFile persistFile = null;
                    try
                    {
                        inspector = appointment.GetInspector;
                        wordDoc = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;

                        string bodyFile = System.IO.Path.Combine(reqFullDirectory, "Body.rtf");
                        persistFile = (System.Runtime.InteropServices.ComTypes.IPersistFile)wordDoc;
                        persistFile.Save(bodyFile, false);
                        req = req + bodyFile;
                    }
                    catch (Exception ex)
                    {
                        WriteLog(LogLevel.EXCEPTION, traceStr + "-4: " + ex.Message);
                    }
                    finally
                    {
                        // persistFile is released separately only when it is a different wrapper
                        // from wordDoc, so a shared wrapper has its reference count lowered once.
                        if (null != persistFile && !object.ReferenceEquals(persistFile, wordDoc)) System.Runtime.InteropServices.Marshal.ReleaseComObject(persistFile);
                        if (null != wordDoc) System.Runtime.InteropServices.Marshal.ReleaseComObject(wordDoc);
                        if (null != inspector) System.Runtime.InteropServices.Marshal.ReleaseComObject(inspector);
                    }
                }
                req = req + SEPARATOR;
                // Entry k matches Outlook attachment k+1. A failed save adds null to keep that
                // match, because the reply refers to attachments by these zero-based positions.
                System.Collections.Generic.List<string> inspectedAttachmentPaths = new System.Collections.Generic.List<string>();


                if (!mEmailBasedClassificationOnly)
                {
                    Microsoft.Office.Interop.Outlook.Attachments attachments = null;
                    try
                    {
                        attachments = appointment.Attachments;
                        if (attachments.Count > 0)
                        {
                            // Save paths inside the per-request directory come from
                            // OriginalAttachmentNames, keyed by each attachment's FileName.
                            OriginalAttachmentNames attachmentNames = new OriginalAttachmentNames(reqFullDirectory);
                            // Outlook collections start at index 1, so the loop runs from 1 to
                            // Count inclusive.
                            for (int i = 1; i <= attachments.Count; i++)
                            {
                                Microsoft.Office.Interop.Outlook.Attachment attachment = null;
                                try
                                {
                                    attachment = attachments[i];
                                    string fullPath = attachmentNames.CreateSaveAsPath(attachment.FileName);
                                    attachment.SaveAsFile(fullPath);
                                    req = req + fullPath;
                                    req = req + SEPARATOR;
                                    inspectedAttachmentPaths.Add(fullPath);
                                }
                                catch (Exception ex)
                                {
                                    // A failed save still adds an empty field and a null entry, so
                                    // later attachments keep their positions in both the request
                                    // and the list.
                                    WriteLog(LogLevel.EXCEPTION, traceStr + "-5: " + ex.Message);
                                    req = req + SEPARATOR;
                                    inspectedAttachmentPaths.Add(null);
                                }
                                finally
                                {
                                    if (null != attachment) System.Runtime.InteropServices.Marshal.ReleaseComObject(attachment);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the collection itself cannot be read, no attachment fields are
                        // written at all. The request then ends right after the body field.
                        WriteLog(LogLevel.EXCEPTION, traceStr + "-6: " + ex.Message);
                    }
                    finally
                    {
                        if (null != attachments) System.Runtime.InteropServices.Marshal.ReleaseComObject(attachments);
                    }
                }

                // The request file is written last, so every file its fields name already exists
                // when it appears.
                reqFullName = System.IO.Path.Combine(mRequestsDirectory, reqShortName);

                using (System.IO.FileStream fs = System.IO.File.Create(reqFullName))
                {
                    // The payload is UTF-16 (Encoding.Unicode). The prefix is a 4-byte int from
                    // BitConverter that counts itself plus the payload. For example, "olk\0" is 4
                    // characters, so 8 bytes, and the prefix holds 12.
                    byte[] reqBytes = System.Text.Encoding.Unicode.GetBytes(req);
                    byte[] reqLengthBytes = System.BitConverter.GetBytes((4 + reqBytes.Length));
                    fs.Write(reqLengthBytes, 0, reqLengthBytes.Length);
                    fs.Write(reqBytes, 0, reqBytes.Length);
                }

                WriteLog(LogLevel.INFO, traceStr + ": request sent");

                // First wait: up to 10 checks, 500 ms apart, about 5 seconds in all, for the
                // signal file to exist. If it never appears, the method returns false without
                // inspecting, and the finally cleanup still runs.
                var trs1 = 10;
                var firstSignal = false;
                while (trs1-- > 0)
                {
                    System.Threading.Thread.Sleep(500);
                    if (System.IO.File.Exists(signalFileFullName))
                    {
                        firstSignal = true;
                        break;
                    }
                }
                if (!firstSignal)
                {
                    WriteLog(LogLevel.DEBUG, traceStr + ": no first signal, releasing without inspection");
                    return res;
                }
                // Logs the checks left. A signal seen on the first check logs 9, because the
                // post-decrement has already run.
                WriteLog(LogLevel.DEBUG, traceStr + ": trs1 = " + trs1);

                bool gotSecondSignal = false;
                try
                {
                    // WaitForAgent runs on a thread-pool task, and .Result blocks this thread
                    // until it ends. An exception inside it arrives wrapped, is logged, and counts
                    // as no second signal.
                    gotSecondSignal = System.Threading.Tasks.Task.Run(() => { return WaitForAgent(signalFileFullName); }).Result;
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, traceStr + "-waitTask: " + ex.Message);
                }
                if (gotSecondSignal)
                {
                    // A second signal alone does not produce a result. The reply file must also
                    // exist, and res becomes true as soon as it does.
                    if (System.IO.File.Exists(inspectedMessageFullName))
                    {
                        WriteLog(LogLevel.INFO, traceStr + ": got response");
                        res = true;
                        try
                        {
                            const int userClassHeaderIndex = 0;
                            const int guidHeaderIndex = 1;
                            const int policyNameHeaderIndex = 2;
                            const int userClassIndex = 3;
                            const int policyIndex = 4;
                            const int firstReplacementIndex = 5;

                            string[] lines = System.IO.File.ReadAllLines(inspectedMessageFullName);
                            if (null != lines && lines.Length > 0)
                            {
                                // "_block_" ends parsing at once. No headers, label or attachments
                                // are applied, and the method still returns true.
                                if (lines[0].Length > 0 && lines[0] == "_block_")
                                {
                                    block = true;
                                    return res;
                                }

                                // Each header line is split at its first colon, and both sides are
                                // trimmed. "X-Class: Secret" gives name "X-Class" and value
                                // "Secret". The pair is stored only when both parts are non-empty,
                                // and a line with no colon is logged.
                                if (lines.Length > userClassHeaderIndex && lines[userClassHeaderIndex].Length > 0)
                                {
                                    int colonIndex = lines[userClassHeaderIndex].IndexOf(':');
                                    if (colonIndex >= 0)
                                    {
                                        string headerName = lines[userClassHeaderIndex].Substring(0, colonIndex).Trim();
                                        string headerValue = string.Empty;
                                        if (colonIndex + 1 < lines[userClassHeaderIndex].Length)
                                        {
                                            headerValue = lines[userClassHeaderIndex].Substring(colonIndex + 1).Trim();
                                        }
                                        if (headerName.Length > 0 && headerValue.Length > 0)
                                        {
                                            mInternetHeaders.Add(headerName, headerValue);
                                        }
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, traceStr + ": ERROR: Wrong Internet header format");
                                    }
                                }
                                if (lines.Length > guidHeaderIndex && lines[guidHeaderIndex].Length > 0)
                                {
                                    int colonIndex = lines[guidHeaderIndex].IndexOf(':');
                                    if (colonIndex >= 0)
                                    {
                                        string headerName = lines[guidHeaderIndex].Substring(0, colonIndex).Trim();
                                        string headerValue = string.Empty;
                                        if (colonIndex + 1 < lines[guidHeaderIndex].Length)
                                        {
                                            headerValue = lines[guidHeaderIndex].Substring(colonIndex + 1).Trim();
                                        }
                                        if (headerName.Length > 0 && headerValue.Length > 0)
                                        {
                                            mInternetHeaders.Add(headerName, headerValue);
                                        }
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, traceStr + ": ERROR: Wrong Guid header format");
                                    }
                                }
                                if (lines.Length > policyNameHeaderIndex && lines[policyNameHeaderIndex].Length > 0)
                                {
                                    int colonIndex = lines[policyNameHeaderIndex].IndexOf(':');
                                    if (colonIndex >= 0)
                                    {
                                        string headerName = lines[policyNameHeaderIndex].Substring(0, colonIndex).Trim();
                                        string headerValue = string.Empty;
                                        if (colonIndex + 1 < lines[policyNameHeaderIndex].Length)
                                        {
                                            headerValue = lines[policyNameHeaderIndex].Substring(colonIndex + 1).Trim();
                                        }
                                        // The policy-name value is stored as Base64 of its UTF-8
                                        // bytes, so "HR" becomes "SFI=". An empty value encodes to
                                        // an empty string and is still skipped.
                                        headerValue = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(headerValue));
                                        if (headerName.Length > 0 && headerValue.Length > 0)
                                        {
                                            mInternetHeaders.Add(headerName, headerValue);
                                        }
                                    }
                                    else
                                    {
                                        WriteLog(LogLevel.INFO, traceStr + ": ERROR: Wrong policy name header format");
                                    }
                                }

                                // A non-empty label line replaces the appointment's
                                // classification, using the configured main label name read under
                                // mSettingsLock. The policy line is read only in that case.
                                if (lines.Length > userClassIndex)
                                {
                                    string userClassificationByOLKAgent = lines[userClassIndex];
                                    if (userClassificationByOLKAgent.Length > 0)
                                    {
                                        classificationData = new ClassificationData();
                                        lock (mSettingsLock)
                                        {
                                            classificationData.labelName = mClassificationCfg.mainLabelName;
                                        }
                                        classificationData.labelValue = userClassificationByOLKAgent;
                                        SetClassification(appointment, classificationData);
                                        if (lines.Length > policyIndex)
                                        {
                                            policy = lines[policyIndex];
                                        }
                                    }
                                }
                                if (lines.Length > firstReplacementIndex)
                                {
                                    Microsoft.Office.Interop.Outlook.Attachments attachments = null;
                                    try
                                    {
                                        attachments = appointment.Attachments;
                                        if (null != attachments && attachments.Count > 0)
                                        {
                                            for (int strIndex = lines.Length - 1; strIndex >= firstReplacementIndex; strIndex--)
                                            {
                                                int attIndex;
                                                if (int.TryParse(lines[strIndex], out attIndex))
                                                {
                                                    // A position whose save failed holds null. It is
                                                    // only logged and the attachment stays as it is.
                                                    if (null == inspectedAttachmentPaths[attIndex])
                                                    {
                                                        WriteLog(LogLevel.EXCEPTION, traceStr + ": inspectedAttachmentPaths[attIndex] == null !!!");
                                                    }
                                                    else
                                                    {
                                                        try
                                                        {
                                                            // The zero-based position becomes Outlook's 1-based
                                                            // index. The file saved at that position is then
                                                            // attached again by value, and it goes to the end of
                                                            // the collection.
                                                            attachments.Remove(attIndex + 1);
                                                            Microsoft.Office.Interop.Outlook.Attachment newAttachment = attachments.Add(inspectedAttachmentPaths[attIndex], Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                                                            if (null != newAttachment)
                                                            {
                                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(newAttachment);
                                                                WriteLog(LogLevel.INFO, traceStr + ": Attachment replaced");
                                                            }
                                                            else
                                                            {
                                                                WriteLog(LogLevel.INFO, traceStr + ": Could not replace attachment!");
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            WriteLog(LogLevel.EXCEPTION, traceStr + " (ex2): " + ex.Message);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteLog(LogLevel.EXCEPTION, traceStr + " (ex1): " + ex.Message);
                                    }
                                    finally
                                    {
                                        if (null != attachments) System.Runtime.InteropServices.Marshal.ReleaseComObject(attachments);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, traceStr + "-7: " + ex.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.INFO, traceStr + ": no response!");
                    }
                }
                else
                {
                    WriteLog(LogLevel.INFO, traceStr + ": no second signal, releasing without inspection");
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, traceStr + ": " + ex.Message);
            }
            finally
            {
                // reqFullName is still empty when an exception happens before the request file is
                // named, so CleanUpRequest may get an empty request path.
                CleanUpRequest(reqFullDirectory, reqFullName);
            }
            return res;
        }

        /// <summary>
        /// Ticks once per second for up to waitTimeInSeconds, taking one second off the shared
        /// budget each tick. The file is opened only when its length has grown past
        /// lastContentLength, and a zero last byte returns true. Growth without a zero resets the
        /// budget to MAX_WAIT_TIME and, when prolongAllowed, also restarts this loop's own count.
        /// Errors are logged and the loop goes on. It returns false when the count runs out.
        /// </summary>
        private bool WaitFor(int waitTimeInSeconds, bool prolongAllowed, System.IO.FileInfo fInfo, ref int totalWaitTimeLeftInSeconds, ref long lastContentLength)
        {
            while (waitTimeInSeconds-- > 0)
            {
                System.Threading.Thread.Sleep(1000);
                totalWaitTimeLeftInSeconds = totalWaitTimeLeftInSeconds - 1;
                try
                {
                    fInfo.Refresh();
                    // An unchanged length is skipped without opening the file. While the file is
                    // missing, reading Length throws and the catch below logs it.
                    if (fInfo.Length == lastContentLength)
                    {
                        continue;
                    }
                    // FileShare.ReadWrite lets the file be opened while the writing process still
                    // holds it open for writing.
                    using (System.IO.FileStream fs = fInfo.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        if (fInfo.Length != fs.Length)
                        {
                            WriteLog(LogLevel.DEBUG, "WaitFor: WRN: fInfo.Length != fs.Length");
                        }
                        if (fs.Length > lastContentLength)
                        {
                            lastContentLength = fs.Length;
                            // Seeking -1 from the end must land on the last byte. A 7-byte file
                            // puts the position at 6, and any other result skips this tick.
                            if (fs.Seek(-1, System.IO.SeekOrigin.End) != (fs.Length - 1))
                            {
                                WriteLog(LogLevel.DEBUG, "WaitFor: ERROR: wrong lastBytePos!");
                                continue;
                            }
                            if (0 == fs.ReadByte())
                            {
                                return true;
                            }
                            // Because the budget is reset on each growth, an agent that keeps
                            // appending non-zero bytes keeps the wait going.
                            totalWaitTimeLeftInSeconds = MAX_WAIT_TIME;
                            if (prolongAllowed)
                            {
                                waitTimeInSeconds = totalWaitTimeLeftInSeconds;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitFor-Refresh: " + ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses how to wait from mScanningBarDelay, capped at MAX_WAIT_TIME. A negative delay
        /// means one silent, extendable wait. A positive delay means a silent, non-extendable wait
        /// for that many seconds, followed by the rest of the budget with a marquee dialog. Zero
        /// shows the dialog at once. otherLeft and lastContentLength are shared by both phases, so
        /// a delay of 5 with no growth leaves MAX_WAIT_TIME minus 5 seconds for the dialog phase.
        /// </summary>
        private bool WaitForAgent(string signalFile)
        {
            System.IO.FileInfo fInfo = null;
            try
            {
                fInfo = new System.IO.FileInfo(signalFile);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitForAgent-FileInfo: " + ex.Message);
                return false;
            }
            if (null == fInfo)
            {
                return false;
            }

            bool res = false;

            int delayInitial = mScanningBarDelay;
            if (delayInitial > MAX_WAIT_TIME)
            {
                delayInitial = MAX_WAIT_TIME;
            }
            int otherLeft = MAX_WAIT_TIME;
            long lastContentLength = 0;

            if (delayInitial < 0)
            {
                WriteLog(LogLevel.DEBUG, "WaitForAgent: waiting without showing the scanning bar");
                res = WaitFor(MAX_WAIT_TIME, true, fInfo, ref otherLeft, ref lastContentLength);
                return res;
            }

            if (delayInitial > 0)
            {
                WriteLog(LogLevel.DEBUG, "WaitForAgent: waiting for " + delayInitial + " seconds without showing the scanning bar");
                res = WaitFor(delayInitial, false, fInfo, ref otherLeft, ref lastContentLength);
                if (res)
                {
                    return res;
                }
            }

            // If the silent phase used up the whole budget, for example when the delay equals
            // MAX_WAIT_TIME, no dialog is shown.
            if (otherLeft <= 0)
            {
                return res;
            }

            // doneFlag is written on this thread and read on the dialog's thread through Volatile.
            // Until it is set, FormClosing cancels every close attempt.
            bool doneFlag = false;
            System.Windows.Forms.Form waitDialog = new System.Windows.Forms.Form();
            waitDialog.Name = "WaitForm";
            waitDialog.Text = "Scanning, please wait.";
            // Without a control box and with a cancelling FormClosing handler, the user cannot
            // dismiss the dialog; only the code below can close it.
            waitDialog.ControlBox = false;
            waitDialog.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            waitDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            waitDialog.MaximizeBox = false;
            waitDialog.MinimizeBox = false;
            // The Load handler below starts from whatever size the form actually has once it
            // loads.
            waitDialog.Width = 0;
            waitDialog.Height = 0;
            waitDialog.Enabled = true;
            waitDialog.TopMost = false;
            waitDialog.UseWaitCursor = true;

            System.Windows.Forms.ProgressBar scrollingBar = new System.Windows.Forms.ProgressBar();
            scrollingBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            scrollingBar.Parent = waitDialog;
            scrollingBar.Dock = System.Windows.Forms.DockStyle.Top;
            scrollingBar.Enabled = true;
            scrollingBar.MarqueeAnimationSpeed = 10;

            // Triples the width and shifts Left by half the added width so the dialog stays
            // centred. A 120-pixel width becomes 360, and Left moves 120 pixels to the left. The
            // bar is halved in height, that height is added to the form, and Top is shifted by
            // half the growth.
            waitDialog.Load += new EventHandler((x, y) =>
            {
                int initialWidth = waitDialog.Width;
                int initialHeight = waitDialog.Height;

                waitDialog.Width *= 3;
                waitDialog.Left -= (waitDialog.Width - initialWidth) / 2;

                scrollingBar.Height /= 2;
                waitDialog.Height += scrollingBar.Height;
                waitDialog.Top -= (waitDialog.Height - initialHeight) / 2;
            });

            waitDialog.FormClosing += new System.Windows.Forms.FormClosingEventHandler((o, e) =>
            {
                if (!System.Threading.Volatile.Read(ref doneFlag))
                {
                    e.Cancel = true;
                }
            });

            // ShowDialog runs on its own pool thread with its own modal loop while this thread
            // polls. The form's handle belongs to that thread, so closing it goes through Invoke.
            System.Threading.Tasks.Task showTask = System.Threading.Tasks.Task.Run(() =>
                {
                    WriteLog(LogLevel.DEBUG, "WaitForAgent: ShowDialog thread started");
                    try
                    {
                        waitDialog.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        WriteLog(LogLevel.EXCEPTION, "WaitForAgent: ShowDialog: " + ex.Message);
                    }
                    WriteLog(LogLevel.DEBUG, "WaitForAgent: ShowDialog thread stopped");
                });

            // The 2-second pause gives the dialog thread time to create the form's handle, which
            // Invoke needs. These seconds are not taken from otherLeft.
            System.Threading.Thread.Sleep(2000);
            WriteLog(LogLevel.DEBUG, "WaitForAgent: waiting code started");

            // The dialog phase can be extended, and it starts from whatever budget the silent
            // phase left.
            res = WaitFor(otherLeft, true, fInfo, ref otherLeft, ref lastContentLength);
            try
            {
                // The flag is set before Close so FormClosing allows it. showTask.Wait then
                // returns once ShowDialog has returned on the other thread.
                System.Threading.Volatile.Write(ref doneFlag, true);
                waitDialog.Invoke((MethodInvoker)(() =>
                {
                    waitDialog.Close();
                }));
                showTask.Wait();
                WriteLog(LogLevel.DEBUG, "WaitForAgent: waitDialog closed");
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitForAgent-CloseDialog: " + ex.Message);
            }
            finally
            {
                try
                {
                    // Disposal runs whether or not closing worked, and errors here are logged
                    // instead of escaping.
                    if (!waitDialog.IsDisposed)
                    {
                        waitDialog.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitForAgent-waitDialog.Dispose()-2: " + ex.Message);
                }
            }
            WriteLog(LogLevel.DEBUG, "WaitForAgent: done");
            return res;
        }

        /// <summary>
        /// Reads the location through the meeting's associated appointment, passing false for its
        /// AddToCalendar argument. It returns an empty string on any error, and the appointment
        /// wrapper is always released.
        /// </summary>
        private string GetMeetingLocation(Microsoft.Office.Interop.Outlook.MeetingItem meeting)
        {
            string res = string.Empty;
            Microsoft.Office.Interop.Outlook.AppointmentItem aItem = null;
            try
            {
                aItem = meeting.GetAssociatedAppointment(false);
                res = aItem.Location;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "GetMeetingLocation: " + ex.Message);
            }
            finally
            {
                if (null != aItem) System.Runtime.InteropServices.Marshal.ReleaseComObject(aItem);
            }

            return res;
        }

        /// <summary>
        /// Builds a USER_CLASSIFICATION_EVENT from the label, recipients, attachment list and
        /// subject, serializes it to JSON and hands it to PostUserClassificationEvent. Null
        /// classData sends nothing. Any exception is logged and nothing is posted.
        /// </summary>
        internal void SendUserClassificationEvent(object item, ClassificationData classData, ref RecipientsInfo recipientsInfo)
        {
            string traceStr = "SendUserClassificationEvent:";
            try
            {
                USER_CLASSIFICATION_EVENT evt = new USER_CLASSIFICATION_EVENT();

                if (classData == null)
                {
                    return;
                }
                evt.userClassification = new CLASSIFICATION_DATA() { mln = classData.labelName, mlv = classData.labelValue };

                if (recipientsInfo == null)
                {
                    GetRecipientsInfo(item, ref recipientsInfo);
                }

                evt.from = recipientsInfo.FROM;
                // Empty recipient lists are not assigned, so those event members keep their
                // default values.
                if (recipientsInfo.TO.Count > 0)
                {
                    evt.to = recipientsInfo.TO;
                }
                if (recipientsInfo.CC.Count > 0)
                {
                    evt.cc = recipientsInfo.CC;
                }
                if (recipientsInfo.BCC.Count > 0)
                {
                    evt.bcc = recipientsInfo.BCC;
                }

                if (string.IsNullOrEmpty(evt.from.emailAddress))
                {
                    WriteLog(LogLevel.SMTPADDRESS, traceStr + ": address FROM is empty!");
                }

                evt.attachmentsInfo = GetAttachmentList(item);

                // Only mail, meeting and appointment items get a subject. Any other item type is
                // sent with no subject set.
                if (item is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    var mailItem = item as Microsoft.Office.Interop.Outlook.MailItem;
                    if (!string.IsNullOrEmpty(mailItem.Subject))
                        evt.subject = mailItem.Subject;
                }
                else if (item is Microsoft.Office.Interop.Outlook.MeetingItem)
                {
                    var meetItem = item as Microsoft.Office.Interop.Outlook.MeetingItem;
                    if (!string.IsNullOrEmpty(meetItem.Subject))
                        evt.subject = meetItem.Subject;
                    string location = GetMeetingLocation(meetItem);
                    if (!string.IsNullOrEmpty(location))
                        evt.subject += "\nLocation: " + location;
                }
                else if (item is Microsoft.Office.Interop.Outlook.AppointmentItem)
                {
                    var apItem = item as Microsoft.Office.Interop.Outlook.AppointmentItem;
                    if (!string.IsNullOrEmpty(apItem.Subject))
                        evt.subject = "Canceled: " + apItem.Subject;
                    if (!string.IsNullOrEmpty(apItem.Location))
                        evt.subject += "\nLocation: " + apItem.Location;
                }

                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(USER_CLASSIFICATION_EVENT)).WriteObject(mStream, evt);
                // WriteObject leaves the stream at its end, so it is rewound before it is read
                // back as text.
                mStream.Position = 0;

                var jsonStr = new System.IO.StreamReader(mStream).ReadToEnd();

                PostUserClassificationEvent(jsonStr);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, traceStr + ": " + ex.Message);
            }
        }

        #region Event handlers
        /// <summary>
        /// When the ribbon asks about visibility, refreshes the explorer form: with no label when
        /// the status is CLASSIFICATION__NONE, otherwise with the label of the active inline
        /// response.
        /// </summary>
        private void adxRibbonGroupExplorer_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == AddinExpress.MSO.ADXRibbonControlPropertyType.Visible)
            {
                WriteLog(LogLevel.DEBUG, "RibbonGroupExplorer_PropertyChanging-Visible");
                if (mClassificationStatus == CLASSIFICATION_STATUS.CLASSIFICATION__NONE)
                {
                    ShowExplorerForm(null, false);
                }
                else
                {
                    var classificationData = GetActiveInlineResponseAttribute();
                    ShowExplorerForm(classificationData, false);
                }
            }
        }
        #endregion


        /// <summary>
        /// The menu caption shows the current inline response's label, or mDefaultMenuCaption when
        /// there is none or the label is empty.
        /// </summary>
        private void adxRibbonMenuExplorer_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.Caption)
            {
                WriteLog(LogLevel.DEBUG, "RibbonMenuExplorer_PropertyChanging-Caption");
                var classificationData = GetActiveInlineResponseAttribute();
                if (null != classificationData && classificationData.labelValue.Length > 0)
                {
                    e.Value = classificationData.labelValue;
                }
                else
                {
                    e.Value = mDefaultMenuCaption;
                }
            }
        }
        #region Auxilary functions
        /// <summary>
        /// Reads the explorer's ActiveInlineResponse as a late-bound property by name. It returns
        /// null when there is no inline mail response or when any step throws, since errors are
        /// swallowed here. Both COM wrappers are released before returning.
        /// </summary>
        private ClassificationData GetActiveInlineResponseAttribute()
        {
            ClassificationData res = null;
            Microsoft.Office.Interop.Outlook.Explorer explorer = null;
            Microsoft.Office.Interop.Outlook.MailItem mailItem = null;
            try
            {
                explorer = OutlookApp.ActiveExplorer();
                mailItem = explorer.GetType().InvokeMember("ActiveInlineResponse",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.GetProperty, null, explorer, null) as Microsoft.Office.Interop.Outlook.MailItem;
                if (null != mailItem)
                {
                    res = GetClassification(mailItem);
                }
            }
            catch (Exception)
            {
                // do nothing!
            }
            finally
            {
                if (null != mailItem) System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                if (null != explorer) System.Runtime.InteropServices.Marshal.ReleaseComObject(explorer);
            }
            return res;
        }
        /// <summary>
        /// Rebuilds the menu each time it opens. There is one button per mMenuItems entry, with
        /// image 0 on the current label, and entries after the attachment-derived index are
        /// disabled. In all of this, -1 becomes Count, meaning "none". With items [A,B,C], label B
        /// and attachment index 0, B gets the icon and B and C are disabled.
        /// </summary>
        private void adxRibbonMenuExplorer_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            ClassificationData classificationData = null;
            List<AttachmentInfo> attachmentsInfo = null;
            Microsoft.Office.Interop.Outlook.Explorer explorer = null;
            Microsoft.Office.Interop.Outlook.MailItem mailItem = null;
            try
            {
                explorer = OutlookApp.ActiveExplorer();
                mailItem = explorer.GetType().InvokeMember("ActiveInlineResponse",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.GetProperty, null, explorer, null) as Microsoft.Office.Interop.Outlook.MailItem;
                if (null != mailItem)
                {
                    classificationData = GetClassification(mailItem);
                    attachmentsInfo = GetAttachmentsInfoAsProperty(mailItem);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "RibbonMenuExplorer_OnCreate: " + ex.Message);
            }
            finally
            {
                if (null != mailItem) System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                if (null != explorer) System.Runtime.InteropServices.Marshal.ReleaseComObject(explorer);
            }


            // Old generated controls are cleared before the new ones are added.
            e.Clear();
            // mMenuItems and the settings are read under mSettingsLock so they cannot change while
            // the menu is built.
            lock (mSettingsLock)
            {
                int attachmentsClassificationIndex = -1;
                int nameClassificationIndex = -1;
                // With no label, both indexes stay at Count, so every entry is enabled, none has
                // an icon, and the remove entry is left out.
                if (classificationData != null)
                {
                    attachmentsClassificationIndex = DeduceAttachmentsClassificationIndex(attachmentsInfo, mMenuItems);
                    nameClassificationIndex = mMenuItems.IndexOf(classificationData.labelValue);
                }
                if (attachmentsClassificationIndex == -1)
                {
                    attachmentsClassificationIndex = mMenuItems.Count;
                }
                if (nameClassificationIndex == -1)
                {
                    nameClassificationIndex = mMenuItems.Count;
                }

                for (int i = 0; i < mMenuItems.Count; i++)
                {
                    var adxRibbonButton = new AddinExpress.MSO.ADXRibbonButton(components);
                    adxRibbonButton.Caption = mMenuItems[i];
                    // Ids are built from list positions. The separator takes "Explorer1_" + Count,
                    // which no button uses, and the remove button uses the "Explorer2_" prefix.
                    adxRibbonButton.Id = "Explorer1_" + i.ToString();
                    adxRibbonButton.Ribbons = AddinExpress.MSO.ADXRibbons.rbExploreInlineResponse;
                    adxRibbonButton.ImageList = this.imageList16;
                    if (nameClassificationIndex == i)
                    {
                        adxRibbonButton.Image = 0;
                    }
                    adxRibbonButton.ImageTransparentColor = System.Drawing.Color.Fuchsia;
                    if (i > attachmentsClassificationIndex)
                    {
                        adxRibbonButton.Enabled = false;
                    }
                    adxRibbonButton.OnClick += menuExplorerButton_OnClick;
                    e.AddControl(adxRibbonButton);
                }

                // The separator and the remove button are added only when the current label is in
                // the list and the attachments set no limit.
                if ((nameClassificationIndex != mMenuItems.Count) && (attachmentsClassificationIndex == mMenuItems.Count))
                {
                    var adxRibbonMenuSeparator = new AddinExpress.MSO.ADXRibbonMenuSeparator(components);
                    adxRibbonMenuSeparator.Caption = "";
                    adxRibbonMenuSeparator.Id = "Explorer1_" + mMenuItems.Count;
                    e.AddControl(adxRibbonMenuSeparator);

                    // Remove label
                    DefineLanguage();
                    var removeAdxRibbonButton = new AddinExpress.MSO.ADXRibbonButton(components);
                    removeAdxRibbonButton.Caption = mLangStrings.GetRibbonMenuButtonRemove();
                    // Tag -1 is how menuExplorerButton_OnClick tells the remove button apart from
                    // the label buttons.
                    removeAdxRibbonButton.Tag = -1;
                    removeAdxRibbonButton.Id = "Explorer2_" + mMenuItems.Count;
                    removeAdxRibbonButton.Ribbons = AddinExpress.MSO.ADXRibbons.rbExploreInlineResponse;
                    removeAdxRibbonButton.OnClick += menuExplorerButton_OnClick;
                    e.AddControl(removeAdxRibbonButton);
                }
            }

        }
        /// <summary>
        /// Looks up the active inline response at click time. The remove button clears its
        /// classification and resets the caption to the default; any other button applies its
        /// caption as the label under the main label name. The explorer form is refreshed either
        /// way.
        /// </summary>
        private void menuExplorerButton_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            ADXRibbonButton adxRibbonButton = sender as AddinExpress.MSO.ADXRibbonButton;
            if (null == adxRibbonButton)
            {
                return;
            }
            string buttonLabel = adxRibbonButton.Caption;
            Microsoft.Office.Interop.Outlook.Explorer explorer = null;
            Microsoft.Office.Interop.Outlook.MailItem mailItem = null;
            try
            {
                explorer = OutlookApp.ActiveExplorer();
                mailItem = explorer.GetType().InvokeMember("ActiveInlineResponse",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.GetProperty, null, explorer, null) as Microsoft.Office.Interop.Outlook.MailItem;
                if (null != mailItem)
                {
                    if (adxRibbonButton.Tag == -1)
                    {
                        SetClassification(mailItem, null);
                        buttonLabel = mDefaultMenuCaption;
                        ShowExplorerForm(null, false);
                    }
                    else
                    {
                        var classificationData = new ClassificationData();
                        lock (mSettingsLock)
                        {
                            classificationData.labelName = mClassificationCfg.mainLabelName;
                        }
                        classificationData.labelValue = buttonLabel;
                        SetClassification(mailItem, classificationData);
                        ShowExplorerForm(classificationData, false);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "menuExplorerButton_OnClick: " + ex.Message);
            }
            finally
            {
                if (null != mailItem) System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                if (null != explorer) System.Runtime.InteropServices.Marshal.ReleaseComObject(explorer);
            }
            // The menu caption is set after the finally block even when no inline response was
            // found or an error occurred; it then keeps the clicked button's caption.
            adxRibbonMenuExplorer.Caption = buttonLabel;
        }
        #endregion
    }
    #endregion
}

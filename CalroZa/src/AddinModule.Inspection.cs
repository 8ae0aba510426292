/*
 * Sends a PowerPoint presentation to an external agent for inspection through files on disk, and
 * adds or removes header, footer and watermark shapes on its slides. InspectDocument builds a
 * NUL-separated request that ends with the fields from GetBuiltinDocumentProperties. It writes the
 * request, length-prefixed, into the requests directory, then polls a per-request signal file for
 * a timeout value. It then waits for a second signal through WaitFor2ndSignal, which polls with
 * WaitFor and may show a marquee dialog while it waits. Classify calls Unclassify first, so only
 * the marks chosen by the current settings remain. CalcHeaderFooterFrameHeight estimates a text
 * frame's height from font sizes and line breaks.
 */
using AddinExpress.MSO;
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Linq;

namespace CalroZa
{
    public partial class AddinModule : ADXAddinModule
    {
        #region Built-in properties helpers

        /// <summary>
        /// Returns one field per name in the list below, then one more for Content status, each
        /// followed by a NUL character. That gives 17 + 1 = 18 fields, and the count stays the same
        /// whether or not a value could be read.
        /// </summary>
        private string GetBuiltinDocumentProperties(Microsoft.Office.Interop.PowerPoint.Presentation doc)
        {
            // The NUL character separates fields here, as it does in the request string built by
            // InspectDocument.
            string delCharStr = ((char)0).ToString();
            string propVals = string.Empty;

            // The order of this array sets the order of the fields in the output, so the agent's
            // parser depends on it; adding or removing a name changes the field count.
            string[] builtInPropNames = {
                    "Title",
                    "Subject",
                    "Author",
                    "Category",
                    "Keywords",
                    "Comments",
                    "Revision Number",
                    "Creation Date",
                    "Last Save Time",
                    "Last Author",
                    "Last Print Date",
                    "Number of Pages",
                    "Number of Words",
                    "Total Editing Time",
                    "Template",
                    "Company",
                    "Manager",
               };

            Microsoft.Office.Core.DocumentProperties builtInProperties = null;

            try
            {
                // If this cast or the property collection fails, the outer catch replaces
                // everything with empty fields.
                builtInProperties = (Microsoft.Office.Core.DocumentProperties)doc.BuiltInDocumentProperties;

                foreach (string builtInPropName in builtInPropNames)
                {
                    Microsoft.Office.Core.DocumentProperty prop = null;
                    string strValue = string.Empty;

                    try
                    {
                        // A missing property or an unreadable value throws here or below; the
                        // inner catch leaves strValue empty, so that name still gets an empty
                        // field.
                        prop = (Microsoft.Office.Core.DocumentProperty)builtInProperties[builtInPropName];

                        if (prop != null)
                        {
                            if (builtInPropName == "Creation Date"
                                || builtInPropName == "Last Save Time"
                                || builtInPropName == "Last Print Date")
                            {
                                // Date properties are written only when the value really is a
                                // DateTime; otherwise the field stays empty instead of holding
                                // some other text.
                                if (prop.Value.GetType().Name == "DateTime")
                                {
                                    DateTime d = System.Convert.ToDateTime(prop.Value);
                                    // The local time is converted to UTC, and the "u" pattern
                                    // (yyyy-MM-dd HH:mm:ssZ) gets its space replaced by 'T', which
                                    // gives yyyy-MM-ddTHH:mm:ssZ.
                                    d = d.ToUniversalTime();
                                    strValue = d.ToString("u").Replace(" ", "T");
                                }
                            }
                            else
                            {
                                strValue = prop.Value.ToString();
                            }
                        }
                    }
                    catch (System.Exception /*exc*/) { }
                    finally
                    {
                        // Appending in finally means every name yields exactly one field, even
                        // when the lookup threw, so later fields keep their positions.
                        propVals += strValue + delCharStr;

                        if (prop != null)
                        {
                            Marshal.ReleaseComObject(prop);
                        }
                    }
                }

                // special case for Content Status

                Microsoft.Office.Core.DocumentProperty utilityProp = null;
                string utilityStrValue = string.Empty;

                try
                {
                    // Content status is read after the listed names and is always the last field,
                    // read and appended in the same guarded way.
                    utilityProp = (Microsoft.Office.Core.DocumentProperty)builtInProperties["Content status"];

                    if (utilityProp != null)
                    {
                        utilityStrValue = Convert.ToString(utilityProp.Value.ToString());
                    }
                }
                catch (System.Exception /*exc*/) { }
                finally
                {
                    propVals += utilityStrValue + delCharStr;

                    if (utilityProp != null)
                    {
                        Marshal.ReleaseComObject(utilityProp);
                    }
                }
            }
            catch (System.Exception /*exc*/)
            {
                // On an outer failure the partial text is dropped and replaced by empty fields
                // only: builtInPropNames.Length + 1 = 18, and the countdown loop runs 18 times, so
                // 18 NUL characters keep the layout the agent expects.
                propVals = string.Empty;
                int d = builtInPropNames.Length + 1;
                while (d-- > 0)
                {
                    propVals += delCharStr;
                }
            }
            finally
            {
                if (builtInProperties != null)
                {
                    // The collection is released in finally on both paths; each property object
                    // was already released inside the loop.
                    Marshal.ReleaseComObject(builtInProperties);
                }
            }

            return propVals;
        }

        #endregion
        #region Helper methods

        // Note: returns null if error

        private string InspectDocument(
            Microsoft.Office.Interop.PowerPoint.Presentation doc,
            string currentAttribute,
            Originator originator = Originator.Adhoc)
        {
            // Returns the first line of the agent's reply file, or an empty string when the
            // document can't be sent, the agent doesn't answer, or anything throws. Every
            // temporary file lives in inspectionDir, and that directory is deleted in finally on
            // every exit path.
            string distance = string.Empty;

            string inspectionDir = string.Empty;
            string signalFileFullName;

            int timeout;

            string requestFullName = string.Empty;

            try
            {
                // Tick-based names keep concurrent or repeated inspections from colliding, each
                // with its own directory, reply file and signal file.
                inspectionDir = Path.Combine(
                           mAddinDllDirectory,
                           mInspectionDirPefix + DateTime.Now.Ticks.ToString());

                Directory.CreateDirectory(inspectionDir);
                // The requests directory is shared and outlives this call; only the per-call
                // inspection directory is removed at the end.
                Directory.CreateDirectory(mRequestsDirectory);

                string parcelFileName = mParcelNamePrefix + DateTime.Now.Ticks.ToString();
                string requestParcelFullName = Path.Combine(inspectionDir, parcelFileName);
                signalFileFullName = Path.Combine(inspectionDir, "signal" + DateTime.Now.Ticks.ToString());

                string separator = ((char)0).ToString();
                // Request fields, in order: "ppt", an empty field, the reply (parcel) path, the
                // signal path, the attribute, the originator as an integer, the document path, the
                // URL or an empty field, and then the 18 property fields.
                string requestString = "ppt" + separator;

                requestString += separator;

                requestString += requestParcelFullName + separator;
                requestString += signalFileFullName + separator;
                requestString += currentAttribute + separator;
                requestString += ((int)originator).ToString() + separator;

                string documentFullName = string.Empty;

                // Unsaved presentations and ones opened from an https URL have no up-to-date local
                // file, so a copy is saved into inspectionDir and the original name is sent as
                // well.
                if (doc.Saved != MsoTriState.msoTrue || doc.FullName.StartsWith("https://"))
                {
                    documentFullName = Path.Combine(inspectionDir, doc.Name);
                    doc.SaveCopyAs(documentFullName, PpSaveAsFileType.ppSaveAsDefault, MsoTriState.msoTriStateMixed);
                    requestString += documentFullName + separator;

                    // Also save Url for use later by client

                    requestString += doc.FullName + separator;
                } else
                {
                    // For a saved local file the agent reads the original path, and the empty
                    // field keeps the URL slot in place so field positions match the other branch.
                    requestString += doc.FullName + separator;

                    // add false Url to make fields consistent

                    requestString += separator;

                    documentFullName = doc.FullName;
                }

                // Reads the first four bytes of the file to be sent, as a little-endian Int32, and
                // compares them with a fixed constant. A file shorter than four bytes, or one that
                // doesn't match, returns an empty string before any request is written.
                using (FileStream fileStream = File.OpenRead(documentFullName))
                {
                    byte[] fourBytes = new byte[4];

                    if (fileStream.Read(fourBytes, 0, fourBytes.Length) < 4
                        || BitConverter.ToInt32(fourBytes, 0) != 0x04034b50)
                    {
                        return distance;
                    }
                }

                // Property fields come last; each already ends in a separator, so no extra one is
                // added.
                requestString += GetBuiltinDocumentProperties(doc);

                requestFullName = Path.Combine(mRequestsDirectory, parcelFileName);
                using (FileStream fileStream = File.Create(requestFullName))
                {
                    // Encoding.Unicode is UTF-16, two bytes per character.
                    byte[] data = Encoding.Unicode.GetBytes(requestString);

                    // recall that 4 bytes is for Int

                    byte[] encodedDataLength = BitConverter.GetBytes(4 + data.Length);

                    // The Int32 prefix counts itself plus the payload. For example, 100 characters
                    // make 200 bytes, so the prefix holds 204.
                    fileStream.Write(encodedDataLength, 0, encodedDataLength.Length);

                    fileStream.Write(data, 0, data.Length);
                }

                WriteLog(LogLevel.DEBUG, "InspectDocument: request sent");

                // wait for the first signal from the agent that the request is being processed

                const int maxWaitingForAgentResponse = 5;       // secs.

                // Ten checks at 500 ms apiece give the agent about five seconds to create the
                // signal file and show that it accepted the request.
                int trs1 = maxWaitingForAgentResponse * 2;
                bool agentResponded = false;

                while (trs1-- > 0)
                {
                    Thread.Sleep(500);
                    if (File.Exists(signalFileFullName))
                    {
                        agentResponded = true;
                        break;
                    }
                }

                // The default applies if the agent's signal file can't be read in the retries
                // below.
                timeout = DefaultMaxWaitingTime;

                if (agentResponded)
                {
                    // trs1 has been counted down by the loop, so the logged value is how many
                    // half-second checks were left when the signal appeared.
                    WriteLog(LogLevel.DEBUG, "InspectDocument: trs1 = " + trs1.ToString());

                    // The pause, and the retries that follow, allow for the agent still writing
                    // the signal file when it first appears.
                    Thread.Sleep(1000);

                    // Give some opportunities for the semaphore to be readable.

                    for (int retryNumber = 0; retryNumber < 5; retryNumber++)
                    {
                        try
                        {
                            // The first four bytes of the signal file hold the agent's timeout.
                            // WaitFor later spends it one second per check, so it is taken as
                            // seconds.
                            byte[] time = File.ReadAllBytes(signalFileFullName);

                            // A file that exists but holds fewer than four bytes throws nothing,
                            // so the loop tries again at once with no pause.
                            if (time != null && time.Length >= 4)
                            {
                                timeout = BitConverter.ToInt32(time, 0);
                                break;
                            }
                        }
                        catch (Exception exc)
                        {
                            WriteLog(LogLevel.EXCEPTION, "InspectDocument: ReadAllBytes" + exc.Message);

                            // An out-of-range error stops the retries; other errors, such as a
                            // file still locked, wait 500 ms and retry.
                            if (exc is ArgumentOutOfRangeException)
                            {
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "InspectDocument: no first signal, releasing without inspection");

                    try
                    {
                        // Without an answer the request is withdrawn so the agent won't act on it
                        // later; a failed delete is ignored.
                        File.Delete(requestFullName);
                    }
                    catch { }

                    return distance;
                }

                // wait for the real response

                bool responded = false;

                // Task.Run because ShowDialog called in a thread used with Thread.CurrentApartment == STA

                try
                {
                    // The wait runs on a pool thread, and .Result blocks this thread until it
                    // finishes. An exception from the task is logged and leaves responded false.
                    responded = Task.Run(() =>
                    {
                        // The agent's second signal is a separate file named after the first with
                        // "-2" appended.
                        return WaitFor2ndSignal(signalFileFullName + "-2", timeout);
                    }).Result;
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, "InspectDocument-waitTask: " + exc.Message);
                }

                // A reply counts only if the second signal came and the agent wrote the reply
                // file; only its first line becomes the result.
                if (responded)
                {
                    if (File.Exists(requestParcelFullName))
                    {
                        WriteLog(LogLevel.DEBUG, "InspectDocument: got response");

                        try
                        {
                            string[] responseContent = File.ReadAllLines(requestParcelFullName);

                            if (responseContent != null && responseContent.Length > 0)
                            {
                                distance = responseContent[0];
                            }
                        }
                        catch (Exception exc)
                        {
                            WriteLog(LogLevel.EXCEPTION, "InspectDocument: ReadAllLines" + exc.Message);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "InspectDocument: no response!");
                    }
                }
                else
                {
                    // On a missing second signal the request is withdrawn, just as in the
                    // first-signal case.
                    WriteLog(LogLevel.DEBUG, "InspectDocument: no second signal, releasing without inspection");

                    try
                    {
                        File.Delete(requestFullName);
                    }
                    catch { }
                }
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, "InspectDocument: " + exc.Message);
            }
            finally
            {
                try
                {
                    // Deleting recursively removes the saved copy, the reply file and both signal
                    // files; the request file in the shared directory isn't touched here.
                    Directory.Delete(inspectionDir, true);
                }
                catch { }
            }

            return distance;
        }

        /// <summary>
        /// Checks once per second, up to waitTime times, for signalFile2 and returns true as soon
        /// as it exists. With zero or a negative waitTime it returns false at once.
        /// </summary>
        private bool WaitFor(int waitTime, string signalFile2)
        {
            bool responded = false;

            int trs2 = waitTime;

            try
            {
                while (trs2-- > 0)
                {
                    if (File.Exists(signalFile2))
                    {
                        responded = true;
                        // trs2 is decremented before the check, so a file found on the first check
                        // logs 1. With waitTime 5, trs2 is 4 there, and 5 - 4 = 1.
                        WriteLog(LogLevel.DEBUG, "WaitFor: got second signal in " + (waitTime - trs2).ToString() + " seconds");
                        break;
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitFor: " + exc.Message);
            }

            return responded;
        }

        /// <summary>
        /// Waits up to maxWaitingTime seconds for signalFile2. mScanningBarDelay decides whether
        /// the modal marquee dialog appears and after how many silent seconds. A negative delay
        /// never shows it, and zero shows it at once.
        /// </summary>
        private bool WaitFor2ndSignal(string signalFile2, int maxWaitingTime)
        {
            WriteLog(LogLevel.INFO, "WaitFor2ndSignal: maxWaitingTime = " + maxWaitingTime.ToString());

            bool responded = false;

            // First wait for some period before showing the animated bar.

            int showBarDelay = mScanningBarDelay;

            if (showBarDelay < 0)
            {
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait without showing the scanning bar");
                responded = WaitFor(maxWaitingTime, signalFile2);

                return responded;
            }

            // The silent wait is capped by the total. For example, a delay of 40 with a limit of
            // 30 becomes 30, which leaves zero seconds below, so no dialog appears.
            if (showBarDelay > 0)
            {
                if (showBarDelay > maxWaitingTime)
                {
                    showBarDelay = maxWaitingTime;
                }

                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait for " + showBarDelay.ToString() + " seconds without showing the scanning bar");
                responded = WaitFor(showBarDelay, signalFile2);

                if (responded)
                {
                    return responded;
                }
            }

            // The remaining time is spent with the dialog up. For example, a limit of 30 and a
            // delay of 5 give 5 seconds silent and up to 25 with the bar. The 2-second pause below
            // isn't counted in this budget.
            int waitTime = maxWaitingTime - showBarDelay;

            if (waitTime <= 0)
            {
                return responded;
            }

            bool doneFlag = false;

            // The form starts at zero size, with no control box and kept on top, so it shows only
            // as a small title-bar strip. The Load handler then enlarges it around the bar.
            Form waitDialog = new Form();
            waitDialog.Name = "WaitForm";
            waitDialog.Text = "Scanning, please wait.";
            waitDialog.ControlBox = false;
            waitDialog.FormBorderStyle = FormBorderStyle.FixedSingle;
            waitDialog.StartPosition = FormStartPosition.CenterScreen;
            waitDialog.MaximizeBox = false;
            waitDialog.MinimizeBox = false;
            waitDialog.Width = 0;
            waitDialog.Height = 0;
            waitDialog.Enabled = true;
            waitDialog.TopMost = true;
            waitDialog.UseWaitCursor = true;

            var scrollingBar = new ProgressBar();
            scrollingBar.Style = ProgressBarStyle.Marquee;
            scrollingBar.Parent = waitDialog;
            scrollingBar.Dock = DockStyle.Top;
            scrollingBar.Enabled = true;
            scrollingBar.MarqueeAnimationSpeed = 10;

            // The form is tripled in width and grown by half the bar's height, and each move is
            // half the growth. For example, a width w becomes 3w and Left moves by w, so the form
            // stays centred where it was.
            waitDialog.Load += (x, y) =>
            {
                int width = waitDialog.Width;
                int height = waitDialog.Height;
                waitDialog.Width *= 3;
                waitDialog.Left -= (waitDialog.Width - width) / 2;
                scrollingBar.Height /= 2;
                waitDialog.Height += scrollingBar.Height;
                waitDialog.Top -= (waitDialog.Height - height) / 2;
            };

            // Until doneFlag is set, every close attempt is cancelled, so the dialog can't be
            // dismissed while the wait is still running.
            waitDialog.FormClosing += (o, e) =>
            {
                if (Volatile.Read(ref doneFlag) == false)
                {
                    // disable closing event

                    e.Cancel = true;
                }
            };

            // ShowDialog blocks this pool thread and runs the message loop that animates the
            // marquee, while the calling thread keeps polling.
            Task waitDialogTask = Task.Run(() =>
            {
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread started");

                try
                {
                    // ShowDialog to install the Windows message loop for
                    waitDialog.ShowDialog();
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal: ShowDialog: " + exc.Message);
                }

                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread stopped");
            });

            // The pause lets the dialog thread start before polling begins.
            Thread.Sleep(2000);

            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waiting code started");

            // This call blocks the calling thread for the remaining time while the dialog thread
            // keeps its message loop running.
            responded = WaitFor(waitTime, signalFile2);

            try
            {
                // The flag must be set before Close; otherwise the FormClosing handler would
                // cancel the close and ShowDialog would never return.
                Volatile.Write(ref doneFlag, true);

                // Close runs through Invoke on the dialog's own thread. If that fails, the
                // exception is logged and the finally block still disposes the form.
                waitDialog.Invoke((MethodInvoker)delegate {
                    waitDialog.Close();
                });
                // Waiting for the task keeps ShowDialog's thread from still using the form when
                // the form is disposed below.
                waitDialogTask.Wait();

                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waitDialog closed");
            }
            catch (Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-CloseDialog: " + exc.Message);
            }
            finally
            {
                try
                {
                    if (!waitDialog.IsDisposed)
                    {
                        waitDialog.Dispose();
                    }
                }
                catch (Exception exc)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitForAgent-waitDialog.Dispose()-2: " + exc.Message);
                }
            }

            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: done");

            return responded;
        }

        /// <summary>
        /// Does nothing for formats IsSupportedFormat rejects. Otherwise it strips earlier marks,
        /// then adds the header, footer and watermark shapes that settings.type asks for to every
        /// slide.
        /// </summary>
        private void Classify(Microsoft.Office.Interop.PowerPoint.Presentation doc, Settings settings)
        {
            if (!IsSupportedFormat(Path.GetExtension(doc.FullName).ToLower()))
            {
                return;
            }

            // Clearing first means a document that is classified again ends with only the current
            // marks, not with stacked copies.
            Unclassify(doc);

            // A null setting or ClearClassification leaves the document unmarked once the removal
            // above is done.
            if (settings == null || settings.type == CLASSIFICATION_TYPE.ClearClassification)
            {
                return;
            }

            Microsoft.Office.Interop.PowerPoint.Slides slides = null;
            Microsoft.Office.Interop.PowerPoint.PageSetup pageSetup = null;

            try
            {
                pageSetup = doc.PageSetup;

                // Slide size is read once. The same slideInfo is passed by ref to every embed
                // call, so any change one call makes is seen by later calls and later slides.
                SlideInfo slideInfo = new SlideInfo();
                slideInfo.slideHeight = pageSetup.SlideHeight;
                slideInfo.slideWidth = pageSetup.SlideWidth;

                slides = doc.Slides;
                // One Random instance serves every call, and each embed call gets its own random
                // value.
                Random random = new Random();

                // PowerPoint slide collections are 1-based, so the loop runs from 1 to Count
                // inclusive.
                for (int slidNum = 1; slidNum <= slides.Count; slidNum++)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide slide = slides[slidNum];

                    if (slide != null)
                    {
                        // Types not listed here, ClearClassification included, add nothing to the
                        // slide.
                        switch (settings.type)
                        {
                            case CLASSIFICATION_TYPE.Header:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, true);
                                break;
                            case CLASSIFICATION_TYPE.HeaderAndWatermark:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, true);
                                EmbedWatermark(slide, ref slideInfo, random.Next(), settings);
                                break;
                            case CLASSIFICATION_TYPE.Footer:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, false);
                                break;
                            case CLASSIFICATION_TYPE.FooterAndWatermark:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, false);
                                EmbedWatermark(slide, ref slideInfo, random.Next(), settings);
                                break;
                            case CLASSIFICATION_TYPE.Watermark:
                                EmbedWatermark(slide, ref slideInfo, random.Next(), settings);
                                break;
                            case CLASSIFICATION_TYPE.HeaderAndFooter:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, true);
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, false);
                                break;
                            case CLASSIFICATION_TYPE.HeaderFooterAndWatermark:
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, true);
                                EmbedHeaderFooter(slide, ref slideInfo, random.Next(), settings, false);
                                EmbedWatermark(slide, ref slideInfo, random.Next(), settings);
                                break;
                        }

                        // An exception inside the switch jumps to the catch, which skips this
                        // release and stops processing of the slides after it.
                        Marshal.ReleaseComObject(slide);
                    }
                }
            }
            catch (System.Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, "Classify: " + exc.Message);
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }

                if (pageSetup != null)
                {
                    Marshal.ReleaseComObject(pageSetup);
                }
            }
        }

        /// <summary>
        /// Deletes every shape whose name contains the header, footer or watermark name fragment
        /// from all slides. Separate try blocks for each shape and each slide let one failure be
        /// logged while the rest are still processed.
        /// </summary>
        private void Unclassify(Microsoft.Office.Interop.PowerPoint.Presentation doc)
        {
            Microsoft.Office.Interop.PowerPoint.Slides slides = null;

            try
            {
                slides = doc.Slides;

                for (int slidNum = 1; slidNum <= slides.Count; slidNum++)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide slide = null;
                    Microsoft.Office.Interop.PowerPoint.Shapes shapes = null;

                    try
                    {
                        slide = slides[slidNum];
                        shapes = slide.Shapes;
                        if (shapes != null && shapes.Count > 0)
                        {
                            // Going backwards keeps indexes valid while deleting. For example,
                            // with 3 shapes, deleting shape 3 and then shape 2 leaves shape 1
                            // where it was, whereas going forwards would renumber shape 3 as 2 and
                            // skip it.
                            for (int shapeNum = shapes.Count; shapeNum >= 1; shapeNum--)
                            {
                                Microsoft.Office.Interop.PowerPoint.Shape shape = null;

                                try
                                {
                                    shape = shapes[shapeNum];

                                    // The match is a substring test, so any shape whose name
                                    // merely contains one of these fragments is deleted as well.
                                    if (shape.Name.Contains(mHeaderShapeName)
                                        || shape.Name.Contains(mFooterShapeName)
                                        || shape.Name.Contains(mWatermarkShapeName))
                                    {
                                        shape.Delete();
                                    }
                                }
                                catch (System.Exception exc)
                                {
                                    WriteLog(LogLevel.EXCEPTION, "Unclassify-2: " + exc.Message);
                                }
                                finally
                                {
                                    if (shape != null)
                                    {
                                        Marshal.ReleaseComObject(shape);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception exc)
                    {
                        WriteLog(LogLevel.EXCEPTION, "Unclassify-1: " + exc.Message);
                    }
                    finally
                    {
                        if (shapes != null)
                        {
                            Marshal.ReleaseComObject(shapes);
                        }
                        if (slide != null)
                        {
                            Marshal.ReleaseComObject(slide);
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                WriteLog(LogLevel.EXCEPTION, "Unclassify: " + exc.Message);
            }
            finally
            {
                if (slides != null)
                {
                    Marshal.ReleaseComObject(slides);
                }
            }
        }

        /// <summary>
        /// Estimates the height a header or footer frame needs from the largest run font size and
        /// the number of line breaks in all runs. Empty runs, or runs with font size 0, give a
        /// height of 0.
        /// </summary>
        private float CalcHeaderFooterFrameHeight(HeaderFooterSettings settings)
        {
            int numberOfLines = 1;
            int maxFontSize = 0;
            foreach (Run run in settings.runs)
            {
                // Only the largest font size is kept; all lines are sized as if they used it.
                maxFontSize = maxFontSize > run.fontSize ? maxFontSize : run.fontSize;
                int length = run.text.Length;
                int i = 0;
                while (i < length)
                {
                    if (run.text[i++] == '\n')
                    {
                        numberOfLines++;
                    }
                }
            }
            // One line is counted before any newline, and this adds one more as spare room. So
            // runs holding a single '\n' give 3 lines.
            numberOfLines++; // extreme case
            // Each line is the font size plus 16.25% spacing. For example, a maximum size of 12
            // over 3 lines gives (12 + 1.95) * 3 = 41.85.
            return (maxFontSize + maxFontSize * 16.25f / 100.0f) * numberOfLines;
        }

        #endregion
    };
}

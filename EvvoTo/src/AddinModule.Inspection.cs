/*
 * Hands an Excel workbook to an outside inspection step by exchanging files, and returns the first
 * line of its answer. InspectDocument writes a length-prefixed UTF-16 request into the requests
 * directory. The request names a response file and a signal file inside a per-request temporary
 * directory and carries the values from GetBuiltinDocumentProperties. It polls up to five seconds
 * for a first signal, reads the maximum wait from it, then waits for a second signal through
 * WaitFor2ndSignal, which can show a modal marquee dialog on a worker thread. Classify and
 * Unclassify route to ClassifyXLSX, and IsEditing probes Excel's cell-edit state.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AddinExpress.MSO;
using AddinExpress.XL;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Net.Http;

/// <summary>
///   Add-in Express Add-in Module
/// </summary>
namespace EvvoTo
{
  public partial class AddinModule : ADXAddinModule
  {
    /// <summary>
    /// Builds NUL-terminated property values in fieldIndexes order, then "Content status", giving
    /// 18 fields in every path, so the receiver can split by position. A property that fails yields
    /// an empty field that is still terminated.
    /// </summary>
    private string GetBuiltinDocumentProperties(Microsoft.Office.Interop.Excel.Workbook doc)
    {
      string r = string.Empty;
      string fieldTerminator = "\x00";

      // the order of these indexes needs to match the backend response processing
      int[] fieldIndexes = new int[]
      {
          1, 2, 3, 18, 4, 5, 8, 11, 12, 7, 10, 14, 15, 13, 6, 21, 20
      };

      Microsoft.Office.Core.DocumentProperties builtInProperties = null;
      try {
        builtInProperties = doc.BuiltinDocumentProperties as Microsoft.Office.Core.DocumentProperties;

        foreach (int idx in fieldIndexes) {
          Microsoft.Office.Core.DocumentProperty prop = null;
          string s = string.Empty;
          try {
            prop = builtInProperties[idx] as Microsoft.Office.Core.DocumentProperty;
            if (prop != null) {
              // creation date, last save time and last print date
              if (idx == (int)XlBuildinProperties.Created
                  || idx == (int)XlBuildinProperties.LastSaved
                  || idx == (int)XlBuildinProperties.LastPrinted) {
                // Dates are turned to UTC and written with the "u" pattern, with the space swapped
                // for "T", giving yyyy-MM-ddTHH:mm:ssZ. A date property whose value is not a
                // DateTime leaves the field empty.
                if (prop.Value.GetType().Name == "DateTime") {
                  DateTime dt = (DateTime)prop.Value;
                  dt = dt.ToUniversalTime();
                  s = dt.ToString("u").Replace(" ", "T");
                }
              }
              else {
                // A null Value throws here, and the catch leaves the field empty.
                s = prop.Value.ToString();
              }
            }
          }
          catch (Exception) {
          }
          finally {
            // Appending in finally keeps the terminator even after an exception, so later fields
            // do not shift position.
            r += s
            + fieldTerminator;
            if (prop != null) {
              Marshal.ReleaseComObject(prop);
            }
          }
        }

        Microsoft.Office.Core.DocumentProperty tmpSdF = null;
        string sF = string.Empty;
        try {
          // Looked up by name rather than index; if the lookup throws, the catch and finally still
          // emit an empty terminated field.
          tmpSdF = builtInProperties["Content status"];
          if (tmpSdF != null) {
            sF = tmpSdF.Value.ToString();
          }
        }
        catch (Exception) {
        }
        finally {
          r += sF
          + fieldTerminator;
          if (tmpSdF != null) {
            Marshal.ReleaseComObject(tmpSdF);
          }
        }
      }
      catch (Exception) {
        r = string.Empty;
        // i starts at 17 + 1 = 18, and the loop runs 18 times, matching the field count of the
        // success path.
        int i = fieldIndexes.Length + 1;
        while (i-- > 0)
          r += fieldTerminator;
      }
      finally {
        if (builtInProperties != null)
          Marshal.ReleaseComObject(builtInProperties);
      }

      return r;
    }

    /// <summary>
    /// Returns the first response line, or empty on a password-protected workbook, a missing
    /// signal, a timeout or any error. The calling thread is blocked for the whole wait.
    /// </summary>
    private string InspectDocument(Microsoft.Office.Interop.Excel.Workbook doc, string currentAttribute, Originator originator = Originator.Adhoc)
    {
      string s = string.Empty;
      if (doc.HasPassword) {
        return s;
      }

      string request_directory = string.Empty;
      string response_filename = string.Empty;
      try {
        // prepare and send inspection request
        // copy the target to a local storage... 
        request_directory = Path.Combine(this.mAddinDllDirectory, this.mInspectionDirPefix + DateTime.Now.Ticks.ToString());
        Directory.CreateDirectory(request_directory);
        Directory.CreateDirectory(this.mRequestsDirectory);

        string response_file = this.mParcelNamePrefix + DateTime.Now.Ticks.ToString();
        response_filename = Path.Combine(request_directory, response_file);
        string signalFileFullName = Path.Combine(request_directory, "signal" + DateTime.Now.Ticks.ToString());

        // Field layout: 0 "xls", 1 empty, 2 response path, 3 signal path, 4 attribute, 5
        // originator number, 6 path to read, 7 original name, then the property fields.
        string tmp_file = "\x00";
        string request = "xls" + tmp_file; // 0
        request += tmp_file;
        request += response_filename + tmp_file; // 2
        request += signalFileFullName + tmp_file;
        request += currentAttribute + tmp_file; // 4
        request += ((int)originator).ToString() + tmp_file;

        // Unsaved or web-hosted workbooks are copied into the request directory so that a local
        // file holds the current content, and FullName goes in the second slot. Saved local files
        // are sent by FullName, with the second slot left empty.
        if (doc.Saved == false || doc.FullName.StartsWith("https://")) {
          string file_name = Path.Combine(request_directory, doc.Name);
          doc.SaveCopyAs(file_name);
          if (!File.Exists(file_name)) {
            WriteLog(LogLevel.INFO, "InspectDocument: ERROR: SaveCopyAs did not save a copy! Inspection skipped.");
            return string.Empty;
          }
          request += file_name + tmp_file;
          request += doc.FullName + tmp_file;
        }
        else {
          request += doc.FullName + tmp_file;
          request += tmp_file; //no second name
        }

        request += GetBuiltinDocumentProperties(doc);

        // request per file
        string documentName = Path.Combine(this.mRequestsDirectory, response_file);
        // The request file shares the response file's name. Its 4-byte prefix is the payload
        // length plus 4, i.e. the whole file length: a 100-character request gives 200 bytes and a
        // prefix of 204.
        using (FileStream outstr = File.Create(documentName)) {
          byte[] arr1 = Encoding.Unicode.GetBytes(request);
          byte[] arr2 = BitConverter.GetBytes(4 + arr1.Length);
          outstr.Write(arr2, 0, arr2.Length);
          outstr.Write(arr1, 0, arr1.Length);
        }
        WriteLog(LogLevel.DEBUG, "InspectDocument: request sent");

        // file parcel created, wait first 5 seconds...
        int waitTime = 10;   // up to 5 seconds
        bool receivedFlag = false;
        // Ten polls at 500 ms. If the signal is found on the first poll, waitTime is 9 when
        // logged.
        while (waitTime-- > 0) {
          Thread.Sleep(500);
          if (File.Exists(signalFileFullName)) {
            receivedFlag = true;
            break;
          }
        }
        int maxWaitTime = DefaultMaxWaitingTime;
        if (receivedFlag) {
          WriteLog(LogLevel.DEBUG, "InspectDocument: trs1 = " + waitTime.ToString());
          // After a one-second pause, up to five reads; the first four bytes become maxWaitTime,
          // counted in WaitFor's one-second steps. If every read fails, DefaultMaxWaitingTime
          // stays.
          Thread.Sleep(1000);
          for (int i = 0; i < 5; i++) {
            try {
              byte[] flagBytes = System.IO.File.ReadAllBytes(signalFileFullName);
              if (flagBytes.Length >= 4) {
                maxWaitTime = BitConverter.ToInt32(flagBytes, 0);
                break; // success
              }
            }
            catch (Exception ex) {
              WriteLog(LogLevel.EXCEPTION, "InspectDocument: ReadAllBytes" + ex.Message);
              if (ex is ArgumentOutOfRangeException) {
                break;
              }
              Thread.Sleep(500); // next try
            }
          }
        }
        else {
          WriteLog(LogLevel.DEBUG, "InspectDocument: no first signal, releasing without inspection");
          try {
            // Removing the request file keeps an unanswered request from being picked up later;
            // the finally block still removes the request directory.
            File.Delete(documentName);
          }
          catch {
            // ignored
          }
          return s;
        }

        bool receivedSecondFlag = false;
        try {
          // Runs the wait on a pool thread while .Result blocks this one. An exception arrives
          // wrapped, is logged, and leaves the flag false.
          receivedSecondFlag = Task.Run(() => {
            return WaitFor2ndSignal(signalFileFullName + "-2", maxWaitTime);
          }).Result;
        }
        catch (Exception ex) {
          WriteLog(LogLevel.EXCEPTION, "InspectDocument-waitTask: " + ex.Message);
        }

        if (receivedSecondFlag) {
          if (File.Exists(response_filename)) {
            WriteLog(LogLevel.DEBUG, "InspectDocument: got response");
            try {
              // Only the first line of the response file is used.
              string[] content = System.IO.File.ReadAllLines(response_filename);
              if (content != null && content.Length > 0) {
                s = content[0];
              }
            }
            catch (Exception ex) {
              WriteLog(LogLevel.EXCEPTION, "InspectDocument: ReadAllLines" + ex.Message);
            }
          }
          else
            WriteLog(LogLevel.DEBUG, "InspectDocument: no response!");
        } else {
          WriteLog(LogLevel.DEBUG, "InspectDocument: no second signal, releasing without inspection");
          try {
            // Deletes the request file after a timeout, as in the first-signal case.
            File.Delete(documentName);
          }
          catch {
            // ignored
          }
        }
      }
      catch (Exception ex) {
        WriteLog(LogLevel.EXCEPTION, "InspectDocument: " + ex.Message);
      }
      finally {
        try {
          // If an exception came before request_directory was set, it is still empty, and Delete
          // throws; that is logged here.
          Directory.Delete(request_directory, true);
        }
        catch (Exception ex) {
          WriteLog(LogLevel.EXCEPTION, "InspectDocument-DD: " + ex.Message);
        }
      }

      return s;
    }

    /// <summary>
    /// Checks before each one-second sleep, so an existing file returns at once; a waitTime of zero
    /// or less returns false without checking. With waitTime 10 and a hit on the first check, t is
    /// 9 and the log says 1 second.
    /// </summary>
    private bool WaitFor(int waitTime, string signalFile2)
    {
      bool receivedSecondFlag = false;
      int t = waitTime;
      try {
        while (t-- > 0) {
          if (File.Exists(signalFile2)) {
            receivedSecondFlag = true;
            WriteLog(LogLevel.DEBUG, "WaitFor: got second signal in " + (waitTime - t).ToString() + " seconds");
            break;
          }
          Thread.Sleep(1000);
        }
      }
      catch (Exception ex) {
        WriteLog(LogLevel.EXCEPTION, "WaitFor: " + ex.Message);
      }
      return receivedSecondFlag;
    }

    /// <summary>
    /// A negative mScanningBarDelay waits the full time with no dialog. A positive one waits
    /// min(delay, max) silently, then shows the dialog for the rest. Zero shows it at once. With
    /// max 30 and delay 5: 5 seconds silent, then 25 with the dialog.
    /// </summary>
    private bool WaitFor2ndSignal(string signalFile2, int maxWaitingTime)
    {
      WriteLog(LogLevel.INFO, "WaitFor2ndSignal: maxWaitingTime = " + maxWaitingTime.ToString());
      bool receivedSecondFlag = false;
      int scanningBarDelay = this.mScanningBarDelay;
      if (scanningBarDelay < 0) {
        WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait without showing the scanning bar");
        receivedSecondFlag = WaitFor(maxWaitingTime, signalFile2);
        return receivedSecondFlag;
      }
      else
        if (scanningBarDelay > 0) {
        if (scanningBarDelay > maxWaitingTime) {
          scanningBarDelay = maxWaitingTime;
        }
        WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait for " + scanningBarDelay.ToString() + " seconds without showing the scanning bar");
        receivedSecondFlag = WaitFor(scanningBarDelay, signalFile2);
        if (receivedSecondFlag) {
          return receivedSecondFlag;
        }
      }

      // here receivedSecondFlag == false
      int waitDuration = maxWaitingTime - scanningBarDelay;
      if (waitDuration <= 0) {
        return receivedSecondFlag;
      }

      bool doneFlag = false;
      // Starts at zero size; the Load handler sizes it from the size Windows actually gives the
      // form.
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

      ProgressBar scrollingBar = new ProgressBar();
      scrollingBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      scrollingBar.Parent = waitDialog;
      scrollingBar.Dock = System.Windows.Forms.DockStyle.Top;
      scrollingBar.Enabled = true;
      scrollingBar.MarqueeAnimationSpeed = 10;

      // Triples the width and shifts left by half the growth, then halves the bar and adds its
      // height to the form, shifting up by half that growth, so the form stays centred.
      waitDialog.Load += (x, y) => {
        int nwidth = waitDialog.Width;
        int nheight = waitDialog.Height;

        waitDialog.Width *= 3;
        waitDialog.Left -= ((waitDialog.Width - nwidth) / 2);
        scrollingBar.Height /= 2;
        waitDialog.Height += scrollingBar.Height;
        waitDialog.Top -= ((waitDialog.Height - nheight) / 2);
      };

      // not allow to user to close the dialog. It would not terminate the analysis anyway...
      waitDialog.FormClosing += new System.Windows.Forms.FormClosingEventHandler((o, e) => {
        if (Volatile.Read(ref doneFlag) == false) {
          // User is cancelling
          e.Cancel = true;
        }
      });

      // ShowDialog runs its own message loop on this pool thread and blocks it until the form
      // closes.
      var trayThread = Task.Run(() => {
        WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread started");
        try {
          waitDialog.ShowDialog();
        }
        catch (Exception ex) {
          WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal: ShowDialog: " + ex.Message);
        }
        WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread stopped");
      });

      // Invoke below needs the dialog's window handle to exist, and this pause lets ShowDialog
      // create it. The pause adds two seconds beyond waitDuration.
      Thread.Sleep(2000);

      WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waiting code started");
      receivedSecondFlag = WaitFor(waitDuration, signalFile2);

      // Close down waitDialog before exiting
      try {
        // Set before Close so that the FormClosing handler lets the close through.
        Volatile.Write(ref doneFlag, true);
        // Close must run on the thread that owns the dialog, so it is marshalled there.
        waitDialog.Invoke(new MethodInvoker(() => {
          waitDialog.Close();
        }));
        // Blocks until ShowDialog has returned before the form is disposed.
        trayThread.Wait(); // wait until ShowDialog actually terminates... if we do not want some really strange abort to happen at excel level!?!?
        WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waitDialog closed");
      }
      catch (Exception ex) {
        WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-CloseDialog: " + ex.Message);
      }
      finally {
        try {
          // Disposal runs even if Invoke or Wait threw.
          if (waitDialog.IsDisposed == false) {
            waitDialog.Dispose();
          }
        }
        catch (Exception ex) {
          WriteLog(LogLevel.EXCEPTION, "WaitForAgent-waitDialog.Dispose()-2: " + ex.Message);
        }
      }

      WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: done");
      return receivedSecondFlag;
    }

    /// <summary>
    /// Returns true only when toggling Interactive throws; when not interactive it returns false
    /// without probing. On success Interactive is briefly false and then restored to true.
    /// </summary>
    private bool IsEditing()
    {
      if (ExcelApp.Interactive == false) {
        return false;
      }

      // If Interactive cannot be toggled, a cell is being edited.
      try {
        ExcelApp.Interactive = false;
        ExcelApp.Interactive = true;
      }
      catch (Exception) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A null new setting tells ClassifyXLSX to clear rather than apply.
    /// </summary>
    private void Unclassify(Microsoft.Office.Interop.Excel.Workbook book, Settings settingsOld)
    {
      ClassifyXLSX(book, settingsOld, null); // Classify - pass in null for new to disable the buttons
    }

    /// <summary>
    /// A CustomPropertyOnly target calls ClassifyXLSX with null only when the old type differs; if
    /// both are CustomPropertyOnly, nothing is done. Any other target passes both settings on. A
    /// null settingsNew throws here.
    /// </summary>
    private void Classify(Microsoft.Office.Interop.Excel.Workbook book, Settings settingsOld, Settings settingsNew)
    {
      if (settingsNew.type == CLASSIFICATION_TYPE.CustomPropertyOnly) {
        if (settingsOld.type != CLASSIFICATION_TYPE.CustomPropertyOnly) {
          ClassifyXLSX(book, settingsOld, null); // Classify - pass in null for new to disable the buttons
        }
        return;
      }
      ClassifyXLSX(book, settingsOld, settingsNew);
    }
  }
}

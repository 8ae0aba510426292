using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

namespace LorreRex
{
    public partial class AddinModule : ADXAddinModule
    {
        #region Check Registry of Addin
        private void CheckRegistry()
        {
            RegistryKey regKey = null;

            string keyPath = "Software\\Microsoft\\Office\\Word\\AddIns\\" + GetProgID();
            string attributeName = "LoadBehavior";

            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(keyPath, true);
                if (regKey != null)
                {
                    var loadBehavior = regKey.GetValue(attributeName);
                    if (loadBehavior != null)
                    {
                        WriteLog(LogLevel.INFO, "CheckRegistry: '" + attributeName + "' is " + loadBehavior.ToString());
                        // this addin must have 'LoadBehavior' = '3'. Delete it if that value is different than '3'.
                        if (int.Parse(loadBehavior.ToString()) != 3)
                        {
                            regKey.DeleteValue(attributeName);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "CheckRegistry: '" + attributeName + "' is absent");
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "CheckRegistry: " + keyPath + " is absent");
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "CheckRegistry: " + e.Message);
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }
        }
        #endregion CheckRegistry

        //see http://stackoverflow.com/questions/115868/how-do-i-get-the-title-of-the-current-active-window-using-c
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);


        public static string GetWindowText(IntPtr hWnd)
        {
            int size = GetWindowTextLength(hWnd);
            if (size > 0)
            {
                var builder = new StringBuilder(size + 1);
                GetWindowText(hWnd, builder, builder.Capacity);
                return builder.ToString();
            }

            return String.Empty;
        }

        private static IEnumerable<IntPtr> FindWindows(EnumWindowsProc filter)
        {
            IntPtr found = IntPtr.Zero;
            List<IntPtr> windows = new List<IntPtr>();

            EnumWindows(delegate (IntPtr wnd, IntPtr param)
            {
                if (filter(wnd, param))
                {
                    // only add the windows that pass the filter
                    windows.Add(wnd);
                }

                // but return true here so that we iterate all windows
                return true;
            }, IntPtr.Zero);

            return windows;
        }

        private static IEnumerable<IntPtr> FindWindowsWithText(string titleText)
        {
            return FindWindows(delegate (IntPtr wnd, IntPtr param)
            {
                return GetWindowText(wnd).Contains(titleText);
            });
        }

        private bool WaitFor(int waitTime, string signalFile2)
        {
            bool bR = false;

            int trs = waitTime;
            try
            {
                while (trs-- > 0)
                {
                    if (System.IO.File.Exists(signalFile2))
                    {
                        bR = true;
                        WriteLog(LogLevel.DEBUG, "WaitFor: got second signal in " + (waitTime - trs) + " seconds");
                        break;
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception e1)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitFor: " + e1.Message);
            }

            return bR;
        }

        private bool WaitFor2ndSignal(string signalFile2, int maxWaitingTime)
        {
            WriteLog(LogLevel.INFO, "WaitFor2ndSignal: maxWaitingTime = " + maxWaitingTime.ToString());

            bool bR = false;

            #region wait before scanning bar showing
            int waitTime = mScanningBarDelay;
            if (waitTime < 0)
            {
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait without showing the scanning bar");
                bR = WaitFor(maxWaitingTime, signalFile2);
                return bR;
            }

            if (waitTime > 0)
            {
                if (waitTime > maxWaitingTime)
                    waitTime = maxWaitingTime;
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: wait for " + waitTime + " seconds without showing the scanning bar");
                bR = WaitFor(waitTime, signalFile2);
                if (bR)
                    return bR;
            }

            int newMaxWaitingTime = maxWaitingTime - waitTime;
            if (newMaxWaitingTime <= 0)
                return bR;
            #endregion

            bool doneFlag = false;
            var waitDialog = new System.Windows.Forms.Form();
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

            var scrollingBar = new System.Windows.Forms.ProgressBar();
            scrollingBar.Style = ProgressBarStyle.Marquee;
            scrollingBar.Parent = waitDialog;
            scrollingBar.Dock = DockStyle.Top;
            scrollingBar.Enabled = true;
            scrollingBar.MarqueeAnimationSpeed = 10;

            waitDialog.Load +=
                new EventHandler((object x, EventArgs y) =>
                {
                    var w = waitDialog.Width;
                    var h = waitDialog.Height;

                    waitDialog.Width *= 3;
                    waitDialog.Left -= (waitDialog.Width - w)/2;
                    scrollingBar.Height /= 2;
                    waitDialog.Height += scrollingBar.Height;
                    waitDialog.Top -= (waitDialog.Height - h)/2;
                }
                    );

            waitDialog.FormClosing +=
                new FormClosingEventHandler((Object o, FormClosingEventArgs e) =>
                {
                    if (!Volatile.Read(ref doneFlag))
                        e.Cancel = true;
                });


            System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Run(() =>
            {
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread started");
                try
                {
                    waitDialog.ShowDialog();
                }
                catch (Exception ex)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal: ShowDialog: " + ex.Message);
                }
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ShowDialog thread stopped");
            }
            );

            Thread.Sleep(2000);

            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waiting code started");
            #region waiting code

            bR = WaitFor(newMaxWaitingTime, signalFile2);

            #endregion

            try
            {
                Volatile.Write(ref doneFlag, true);
                waitDialog.Invoke(new MethodInvoker(delegate
                {
                    waitDialog.Close();
                }));
                task.Wait();
                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waitDialog closed");
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-CloseDialog: " + e.Message);
            }
            finally
            {
                try
                {
                    if (waitDialog.IsDisposed == false)
                        waitDialog.Dispose();
                }
                catch (Exception e2)
                {
                    WriteLog(LogLevel.EXCEPTION, "WaitForAgent-waitDialog.Dispose()-2: " + e2.Message);
                }
            }

            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: done");
            return bR;
        }

        private bool WaitFor2ndSignal____(string signalFile2)
        {
            ManualResetEvent doneFlag = new ManualResetEvent(false);
            bool success = false;
            WindowHandle hostAppWndHandle = null;

            Microsoft.Office.Interop.Word.Window aw = null;
            try
            {
                string wndForegroundText = String.Empty;
                IntPtr hWndForeground = GetForegroundWindow();
                if (hWndForeground != IntPtr.Zero)
                {
                    WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: hWndForeground = " + hWndForeground);
                    StringBuilder sb = new StringBuilder(512);
                    var result = GetWindowText(hWndForeground, sb, 512);
                    if (result > 0)
                    {
                        wndForegroundText = sb.ToString();
                        if (wndForegroundText.Length > 0)
                        {
                            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: ForegroundWindowTitle = " + wndForegroundText);
                            aw = WordApp.ActiveWindow;
                            string actCap = aw.Caption;
                            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: AppActiveWindow.Caption = " + actCap);
                            int dotInd = actCap.LastIndexOf('.');
                            if (dotInd != -1)
                                actCap = actCap.Remove(dotInd);
                            if (wndForegroundText.StartsWith(actCap))
                                hostAppWndHandle = new WindowHandle(hWndForeground);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-1: " + e.Message);
            }
            finally
            {
                if (aw != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(aw);
            }

            new Thread(
                 () =>
                 {
                     var waitDialog = new System.Windows.Forms.Form()
                     {
                         Name = "WaitForm",
                         Text = "Scanning, please wait.",
                         ControlBox = false,
                         FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog,
                         StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
                         Width = 0,
                         Height = 0,
                         Enabled = true,
                         TopMost = true
                     };

                     var scrollingBar = new System.Windows.Forms.ProgressBar();
                     scrollingBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
                     scrollingBar.Parent = waitDialog;
                     scrollingBar.Dock = System.Windows.Forms.DockStyle.Fill;
                     scrollingBar.Enabled = true;
                     scrollingBar.MarqueeAnimationSpeed = 10;

                     waitDialog.Load +=
                        new EventHandler((object x, EventArgs y) =>
                        {
                            waitDialog.Width *= 2;
                            waitDialog.Height += 3;
                            new Thread(
                                () =>
                                {
                                    WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: waitDialog.Load - thread started");

                                    try
                                    {
                                        var trs = DefaultMaxWaitingTime;
                                        while (trs-- > 0)
                                        {
                                            if (System.IO.File.Exists(signalFile2))
                                            {
                                                success = true;
                                                WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: got second signal!");
                                                break;
                                            }
                                            Thread.Sleep(1000); // polling interval
                                        }

                                        if (success)
                                            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: trs2 = " + trs);
                                        else
                                            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: no second signal, releasing without inspection");
                                    }
                                    catch (Exception e)
                                    {
                                        WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-2: " + e.Message);
                                    }

                                    try
                                    {
                                        doneFlag.Set();
                                        waitDialog.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                                        {
                                            waitDialog.Close();
                                        }));
                                    }
                                    catch (Exception e)
                                    {
                                        WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-3: " + e.Message);
                                    }
                                }
                                ).Start();
                        }
                        );
                     
                     try
                     {
                         hostAppWndHandle = null;
                         // showing the dialog over the host application does not work - the process takes 100% CPU.
                         if (hostAppWndHandle != null)
                             waitDialog.ShowDialog(hostAppWndHandle);
                         else
                             waitDialog.ShowDialog();
                     }
                     catch (Exception e)
                     { 
                         WriteLog(LogLevel.EXCEPTION, "WaitFor2ndSignal-4: " + e.Message);
                     }
                 }
                ).Start();

            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: started waiting for doneFlag");

            while (!doneFlag.WaitOne(100, true)) { }; //wait for all threads complete
            WriteLog(LogLevel.DEBUG, "WaitFor2ndSignal: done");
            return success;
        }

        private void ShowWaitDialog1(string signalFileFullName)
        {
            ManualResetEvent dialogLoadedFlag = new ManualResetEvent(false);

            new Thread(
                 () =>
                 {
                     var waitDialog = new System.Windows.Forms.Form()
                     {
                         Name = "WaitForm",
                         Text = "Please Wait...",
                         ControlBox = false,
                         FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog,
                         StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
                         Width = 440,
                         Height = 50,
                         Enabled = true
                     };

                     var scrollingBar = new System.Windows.Forms.ProgressBar();
                     scrollingBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
                     scrollingBar.Parent = waitDialog;
                     scrollingBar.Dock = System.Windows.Forms.DockStyle.Fill;
                     scrollingBar.Enabled = true;
                     scrollingBar.UseWaitCursor = true;
                     scrollingBar.MarqueeAnimationSpeed = 10;

                     waitDialog.Shown += new EventHandler((object x, EventArgs y) =>
                     {
                         // wait for the signal file, at most 20 seconds, then close the dialog
                         new Thread(
                             () =>
                             {
                                 WaitFor(20, signalFileFullName);
                                 dialogLoadedFlag.Set();
                                 try
                                 {
                                     waitDialog.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                                     {
                                         waitDialog.Close();
                                     }));
                                 }
                                 catch (Exception e)
                                 {
                                     WriteLog(LogLevel.EXCEPTION, "ShowWaitDialog1: " + e.Message);
                                 }
                             }
                             ).Start();
                     });

                     waitDialog.ShowDialog();
                     waitDialog.Dispose();
                 }
                ).Start();

            while (!dialogLoadedFlag.WaitOne(100, true))
                System.Windows.Forms.Application.DoEvents();
        }

        private void adxRibbonCommand_FileAddDigitalSignature_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileAddDigitalSignature_OnAction");
        }

        private void adxRibbonCommand_FileMarkAsFinal_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileMarkAsFinal_OnAction");
        }

        private void adxRibbonCommand_FileSaveAsPdfOrXps_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileSaveAsPdfOrXps_OnAction");

            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileSendAsAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileSendAsAttachment_OnAction");

            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsPdfEmailAttachment_OnAction");

            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsXpsEmailAttachment_OnAction");

            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileInternetFax_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileInternetFax_OnAction");

            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileNewBlogPost_OnAction(object sender, IRibbonControl control, bool pressed, ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileNewBlogPost_OnAction");

            ProcessBeforePostSend(e);
        }

		protected override void Dispose(bool disposing)
		{
            try
            {
                PostActiveWindowInfo("");
            }
            catch (Exception) { ; }

            mHttpClient.Dispose();
            if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        private System.ComponentModel.IContainer components;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        private AddinExpress.MSO.ADXRibbonMenu adxRibbonMenu1;
        private System.Windows.Forms.ImageList imageList32;
        private System.Windows.Forms.ImageList imageList16;
        private AddinExpress.WD.ADXWordTaskPanesManager adxWordTaskPanesManager1;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem adxWordTaskPanesCollectionItem1;
        private AddinExpress.MSO.ADXWordAppEvents adxWordAppEvents1;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSaveAsPdfOrXps;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileAddDigitalSignature;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileMarkAsFinal;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileSendAsAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsPdfEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileEmailAsXpsEmailAttachment;
        private AddinExpress.MSO.ADXRibbonCommand adxRibbonCommand_FileInternetFax;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonMenu1 = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.adxWordTaskPanesManager1 = new AddinExpress.WD.ADXWordTaskPanesManager(this.components);
            this.adxWordTaskPanesCollectionItem1 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.adxWordAppEvents1 = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonCommand_FileSaveAsPdfOrXps = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileAddDigitalSignature = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileMarkAsFinal = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileSendAsAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            this.adxRibbonCommand_FileInternetFax = new AddinExpress.MSO.ADXRibbonCommand(this.components);
            // 
            // adxRibbonTab1
            // 
            this.adxRibbonTab1.Caption = "adxRibbonTab1";
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Id = "adxRibbonTab_efaf97e0ace34b56af33914e0cde3b39";
            this.adxRibbonTab1.IdMso = "TabHome";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "Classification";
            this.adxRibbonGroup1.Controls.Add(this.adxRibbonMenu1);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_3a04791ce7404aedb2ea12b3d68bd6cc";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.InsertBeforeIdMso = "GroupClipboard";
            this.adxRibbonGroup1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonGroup1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonGroup1_PropertyChanging);
            // 
            // adxRibbonMenu1
            // 
            this.adxRibbonMenu1.Caption = "Unclassified";
            this.adxRibbonMenu1.Dynamic = true;
            this.adxRibbonMenu1.Id = "adxRibbonMenu_19d2c73afaec44de807ad9350f04a068";
            this.adxRibbonMenu1.Image = 0;
            this.adxRibbonMenu1.ImageList = this.imageList32;
            this.adxRibbonMenu1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonMenu1.ScreenTip = "Classify current document";
            this.adxRibbonMenu1.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonControlSizeLarge;
            this.adxRibbonMenu1.SuperTip = "Select classification level from the drop down list.";
            this.adxRibbonMenu1.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenu1_OnCreate);
            this.adxRibbonMenu1.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonMenu1_PropertyChanging);
            // 
            // imageList32
            // 
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "Blank32x32.png");
            this.imageList32.Images.SetKeyName(1, "TransparentSquare32x32.png");
            this.imageList32.Images.SetKeyName(2, "ELVEDOR classifier 32x32-Circle.png");
            // 
            // adxWordTaskPanesManager1
            // 
            this.adxWordTaskPanesManager1.Items.Add(this.adxWordTaskPanesCollectionItem1);
            this.adxWordTaskPanesManager1.ADXError += new AddinExpress.WD.ADXErrorEventHandler(this.adxWordTaskPanesManager1_ADXError);
            this.adxWordTaskPanesManager1.SetOwner(this);
            // 
            // adxWordTaskPanesCollectionItem1
            // 
            this.adxWordTaskPanesCollectionItem1.IsHiddenStateAllowed = false;
            this.adxWordTaskPanesCollectionItem1.IsMinimizedStateAllowed = false;
            this.adxWordTaskPanesCollectionItem1.Position = AddinExpress.WD.ADXWordTaskPanePosition.tpRight;
            this.adxWordTaskPanesCollectionItem1.Splitter = AddinExpress.WD.ADXWordSplitter.ssNone;
            this.adxWordTaskPanesCollectionItem1.TaskPaneClassName = "LorreRex.Pane";
            // 
            // adxWordAppEvents1
            // 
            this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforeClose);
            this.adxWordAppEvents1.DocumentBeforePrint += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.adxWordAppEvents1_DocumentBeforePrint);
            this.adxWordAppEvents1.DocumentBeforeSave += new AddinExpress.MSO.ADXHostBeforeSave_EventHandler(this.adxWordAppEvents1_DocumentBeforeSave);
            this.adxWordAppEvents1.DocumentChange += new System.EventHandler(this.adxWordAppEvents1_DocumentChange);
            this.adxWordAppEvents1.DocumentOpen += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_DocumentOpen);
            this.adxWordAppEvents1.NewDocument += new AddinExpress.MSO.ADXHostActiveObject_EventHandler(this.adxWordAppEvents1_NewDocument);
            this.adxWordAppEvents1.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowActivate);
            this.adxWordAppEvents1.WindowDeactivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowDeactivate);
            this.adxWordAppEvents1.WindowSize += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxWordAppEvents1_WindowSize);
            this.adxWordAppEvents1.CommandBarsUpdate += new System.EventHandler(this.adxWordAppEvents1_CommandBarsUpdate);
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "ELVEDOR classification dash 16x16.png");
            // 
            // adxRibbonCommand_FileSaveAsPdfOrXps
            // 
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Id = "adxRibbonCommand_bfe74c8a4863462ebda7e29b9b99e7b8";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.IdMso = "FileSaveAsPdfOrXps";
            this.adxRibbonCommand_FileSaveAsPdfOrXps.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileSaveAsPdfOrXps.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSaveAsPdfOrXps_OnAction);
            // 
            // adxRibbonCommand_FileAddDigitalSignature
            // 
            this.adxRibbonCommand_FileAddDigitalSignature.Id = "adxRibbonCommand_f49ee546d8384240b67680e6cc28e3ae";
            this.adxRibbonCommand_FileAddDigitalSignature.IdMso = "FileAddDigitalSignature";
            this.adxRibbonCommand_FileAddDigitalSignature.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileAddDigitalSignature.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileAddDigitalSignature_OnAction);
            // 
            // adxRibbonCommand_FileMarkAsFinal
            // 
            this.adxRibbonCommand_FileMarkAsFinal.ActionTarget = AddinExpress.MSO.ADXRibbonCommandTarget.ctHost;
            this.adxRibbonCommand_FileMarkAsFinal.Id = "adxRibbonCommand_4be9ec946d1248109160b2ba1ec44813";
            this.adxRibbonCommand_FileMarkAsFinal.IdMso = "FileMarkAsFinal";
            this.adxRibbonCommand_FileMarkAsFinal.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileMarkAsFinal.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileMarkAsFinal_OnAction);
            // 
            // adxRibbonCommand_FileSendAsAttachment
            // 
            this.adxRibbonCommand_FileSendAsAttachment.Id = "adxRibbonCommand_027a29d282b344d9a80b3a63eb36ca9e";
            this.adxRibbonCommand_FileSendAsAttachment.IdMso = "FileSendAsAttachment";
            this.adxRibbonCommand_FileSendAsAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileSendAsAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileSendAsAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsPdfEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Id = "adxRibbonCommand_617cab9774774cd4aa96e73408ef6191";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.IdMso = "FileEmailAsPdfEmailAttachment";
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileEmailAsPdfEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileEmailAsXpsEmailAttachment
            // 
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Id = "adxRibbonCommand_dbbc2da9c5224ead8437afdd2263af40";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.IdMso = "FileEmailAsXpsEmailAttachment";
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileEmailAsXpsEmailAttachment.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction);
            // 
            // adxRibbonCommand_FileInternetFax
            // 
            this.adxRibbonCommand_FileInternetFax.Id = "adxRibbonCommand_b5076e9136a34e70bd01010da0de70a8";
            this.adxRibbonCommand_FileInternetFax.IdMso = "FileInternetFax";
            this.adxRibbonCommand_FileInternetFax.Ribbons = AddinExpress.MSO.ADXRibbons.msrWordDocument;
            this.adxRibbonCommand_FileInternetFax.OnAction += new AddinExpress.MSO.ADXRibbonCommand_EventHandler(this.adxRibbonCommand_FileInternetFax_OnAction);
            // 
            // AddinModule
            // 
            this.AddinName = "ELVEDOR Classifier";
            this.Description = "ELVEDOR Office Classifier";
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
            this.OnRibbonBeforeCreate += new AddinExpress.MSO.ADXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);

        }

        #region LoadRibbonImage - not used now
        private void LoadRibbonImage()
        {
            try
            {
                mAddinDllDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                var imgFile = System.IO.Path.Combine(mAddinDllDirectory, "RibbonMenuImage.png");
                Image img = Image.FromFile(imgFile);

                imageList32.Images.Clear();
                imageList32.Images.Add(img);
                imageList32.Images.SetKeyName(0, imgFile);
            }
            catch (Exception)
            {; }
        }
        #endregion LoadRibbonImage


        /// <summary>
        /// Workaround for a strange behaviour of Word, that makes the document 
        /// readonly after call doc.Final = true and after that doc.Saved is still false,
        /// if it doesn't contain any digital signatures.
        /// After call doc.Final = false everything goes back to normal.
        /// </summary>
        /// <param name="doc"></param>
        private bool UnmarkAsFinal(Document doc)
        {
            if (!Final(doc))
                return false;

            if (IsSigned(doc))
            {
                WdAlertLevel da = WordApp.DisplayAlerts;
                WordApp.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                doc.Final = false;
                WordApp.DisplayAlerts = da;
                return false;
            }

            //workaround for saving documents without digital signatures: "set doc.Final = false"
            doc.Final = false;
            return true;
        }
        #endregion
    }
}

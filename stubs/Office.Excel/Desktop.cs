// Part of the Office host stand-in (no Office counterpart): the host's side of the stand-in for
// user32's foreground window and window titles (stubs/ClassifierDialogs/ClassifierDialogs.c). Excel
// registers its main window's handle and title ("Book1.xlsx - Excel") and brings it to the front
// when the user activates a workbook window, so that an add-in asking user32 which window is in
// front gets Excel's. Without the native library (another platform) nothing is registered.
using System;
using System.Runtime.InteropServices;

namespace OfficeStandIn
{
    public static class Desktop
    {
        [DllImport("ClassifierDialogs", CharSet = CharSet.Unicode)]
        private static extern void ClassifierDialogs_SetWindow(IntPtr hwnd, string title);

        [DllImport("ClassifierDialogs")]
        private static extern void ClassifierDialogs_SetForeground(IntPtr hwnd);

        [DllImport("ClassifierDialogs")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>Registers a window's title (null removes the window); bringToFront also makes it the foreground window.</summary>
        public static void SetWindow(int hwnd, string title, bool bringToFront)
        {
            try
            {
                ClassifierDialogs_SetWindow(new IntPtr(hwnd), title);
                if (bringToFront) ClassifierDialogs_SetForeground(new IntPtr(hwnd));
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }

        /// <summary>The window in the foreground (0 for none).</summary>
        public static int Foreground
        {
            get
            {
                try { return GetForegroundWindow().ToInt32(); }
                catch (DllNotFoundException) { return 0; }
            }
        }
    }
}

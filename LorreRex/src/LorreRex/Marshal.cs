using System;

namespace LorreRex
{
    /// <summary>
    /// The Marshal calls of this add-in, forwarded to System.Runtime.InteropServices.Marshal. Office's
    /// objects are COM objects here, but in the Office stand-in they are managed objects, on which the
    /// framework's ReleaseComObject throws; for those it returns 0 (no references left). Being in the
    /// add-in's namespace, this class wins over the framework's for the unqualified calls.
    /// </summary>
    internal static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            if (o != null && !System.Runtime.InteropServices.Marshal.IsComObject(o))
                return 0;
            return System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
        }

        public static IntPtr GetIUnknownForObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.GetIUnknownForObject(o);
        }

        public static int Release(IntPtr pUnk)
        {
            return System.Runtime.InteropServices.Marshal.Release(pUnk);
        }

        public static int GetLastWin32Error()
        {
            return System.Runtime.InteropServices.Marshal.GetLastWin32Error();
        }
    }
}

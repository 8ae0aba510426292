using System;

namespace CalroZa
{
    /// <summary>
    /// Stands in, inside this add-in's namespace, for the part of
    /// System.Runtime.InteropServices.Marshal that the add-in calls. Under Office every object the
    /// add-in receives is a COM object; where the host is a managed stand-in (OfficeHost on mono,
    /// the tests) ReleaseComObject would throw for it, so a managed object is left to the garbage
    /// collector and 0 is returned. Everything else is passed to the framework's Marshal.
    /// </summary>
    internal static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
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

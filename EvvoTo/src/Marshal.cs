using System;

namespace EvvoTo
{
    /// <summary>
    /// The calls of System.Runtime.InteropServices.Marshal the add-in makes on the host's objects.
    /// ReleaseComObject hands a COM object (Office's runtime wrapper) to the runtime and leaves any
    /// other object, such as the host stand-in's plain .NET objects, to the garbage collector,
    /// where the runtime's own method refuses it with an ArgumentException.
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

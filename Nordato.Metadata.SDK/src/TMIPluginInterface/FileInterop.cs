/*
 * Win32 interop for opening files and recovering the path behind a handle. GetFileNameFromHandle
 * asks the OS for that path, tidies forward-slash segments, strips the \\?\ prefix and turns the
 * UNC form back into a \\server\share path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace TMIPluginInterface
{
    public class FileInterop
    {
        /// <summary>
        /// Access-right bits for CreateFile's desiredAccess; each is one of the top four bits of
        /// the 32-bit mask, and they can be OR-ed together.
        /// </summary>
        public const uint GenericRead = 2147483648;
        public const uint GenericWrite = 1073741824;
        public const uint GenericExecute = 536870912;
        public const uint GenericAll = 268435456;

        public const uint CreateNew = 1;
        public const uint CreateAlways = 2;
        public const uint OpenExisting = 3;
        public const uint OpenAlways = 4;
        public const uint TruncateExisting = 5;

        public const uint FileShareRead = 1;
        public const uint FileShareWrite = 2;

        [
            DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)
        ]

        public static extern IntPtr CreateFile(
            string fileName, uint desiredAccess,
            uint shareMode, IntPtr attr,
            uint creationDisposition,
            uint flagsAndAttributes,
            uint templateFileHandle
            );

        [
            DllImport("kernel32.dll", SetLastError = true)
        ]
        public static extern bool CloseHandle(IntPtr hObject);

        [
            DllImport("kernel32.dll", EntryPoint = "GetFinalPathNameByHandleW", CharSet = CharSet.Unicode, SetLastError = true)
        ]
        public static extern int GetFinalPathNameByHandle(
           IntPtr handle,
           [In][Out] StringBuilder path,
           int bufLen,
           int flags);

        /// <summary>
        /// Removes a leading "./" and collapses "/./" to "/", so "./a/./b" becomes "a/b"; the
        /// anchored pattern then matches at most once per call.
        /// </summary>
        static string SimplifyFwdSlashPath(string path)
        {
            if (path.StartsWith("./"))
                path = path.Substring(2);
            path = path.Replace("/./", "/");
            Regex regex = new Regex(@"^(.*/)?([^/\\.]+/\\.\\./)(.+)$");
            path = regex.Replace(path, "$1$3");

            return path;
        }
        public static string GetFileNameFromHandle(IntPtr fileHandle)
        {

            StringBuilder builder = new StringBuilder(512);
            // Flags 0 asks for the normalized name with a drive letter. A return of 0 means
            // failure, and the thread's last Win32 error is kept because SetLastError is true.
            if (GetFinalPathNameByHandle(fileHandle, builder, builder.Capacity, 0) > 0)
            {
                string fileName = builder.ToString();
                fileName = SimplifyFwdSlashPath(fileName); // resolve ../ and currDir too, if present
                fileName = fileName.Replace("\\\\?\\", "");
                // Example: \\?\UNC\server\share\f.txt loses its prefix and becomes
                // UNC\server\share\f.txt, then drops UNC and gains one backslash to give
                // \\server\share\f.txt.
                if (fileName.IndexOf("UNC") == 0)
                {
                    fileName = fileName.Substring(3);
                    fileName = "\\" + fileName;
                }
                return fileName;
            }
            // Failure returns this fixed text, not null or an exception, so callers must compare
            // against it.
            return "Empty filemap handle.";
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace Nordato.Common
{
    /// <summary>
    /// kernel32 calls used by <see cref="OSInfo"/>.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// SetLastError lets a false result be explained through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWow64Process(IntPtr hProcess, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);

        /// <summary>
        /// The returned pseudo-handle needs no closing.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string moduleName);

        /// <summary>
        /// The name is passed as ANSI because GetProcAddress accepts only ANSI names.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string procName);
    }
}

using System;
using Microsoft.Win32;
using Nordato.Common;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Util
{
    /// <summary>
    /// The running operating system as PluginCache compares it with a plugin's OS limits. Read the
    /// way Nordato.Common.OSInfo reads it, but through managed calls only, so it also answers on
    /// runtimes without kernel32.
    /// </summary>
    internal static class OSVersionInfo
    {
        private const string CurrentVersionKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        public enum SoftwareArchitecture
        {
            Bit32,
            Bit64
        }

        /// <summary>
        /// Major and minor version of the running OS. Windows below 10 may report an older version
        /// to the process, so there the registry's CurrentVersion is taken, as OSInfo does.
        /// </summary>
        public static Version Version { get; } = GetVersion();

        public static SoftwareArchitecture OSBits
        {
            get { return Environment.Is64BitOperatingSystem ? SoftwareArchitecture.Bit64 : SoftwareArchitecture.Bit32; }
        }

        /// <summary>
        /// True on a Windows server edition, whose product name says "Server".
        /// </summary>
        public static bool IsWindowsServer()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;

            var productName = new RegistryHelper().ReadFromRegistry(CurrentVersionKey, "ProductName", RegistryHive.LocalMachine) as string;
            return productName != null && productName.IndexOf("Server", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The Windows version number of a plugin's OS limit.
        /// </summary>
        public static Version FromOSVersion(OSVersion osVersion)
        {
            switch (osVersion)
            {
                case OSVersion.Windows95:
                case OSVersion.WindowsNT4:
                    return new Version(4, 0);
                case OSVersion.Windows98:
                case OSVersion.Windows98SE:
                    return new Version(4, 10);
                case OSVersion.WindowsMe:
                    return new Version(4, 90);
                case OSVersion.Windows2000:
                    return new Version(5, 0);
                case OSVersion.WindowsXP:
                    return new Version(5, 1);
                case OSVersion.WindowsXP64:
                case OSVersion.Windows2003:
                case OSVersion.Windows2003R2:
                    return new Version(5, 2);
                case OSVersion.WindowsVista:
                case OSVersion.Windows2008:
                    return new Version(6, 0);
                case OSVersion.Windows2008R2:
                case OSVersion.Windows7:
                    return new Version(6, 1);
                case OSVersion.Windows2012:
                case OSVersion.Windows8:
                    return new Version(6, 2);
                default:
                    return new Version(0, 0);
            }
        }

        private static Version GetVersion()
        {
            var version = new Version(Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && version.Major < 10)
            {
                Version registryVersion;
                var currentVersion = new RegistryHelper().ReadFromRegistry(CurrentVersionKey, "CurrentVersion", RegistryHive.LocalMachine) as string;
                if (Version.TryParse(currentVersion, out registryVersion))
                    version = registryVersion;
            }

            return version;
        }
    }
}

using System;
using Nordato.Common.Properties;

namespace Nordato.Common
{
    /// <summary>
    /// This class exposes the current operating system and related details.
    /// </summary>
    public class OSInfo
    {
        /// <summary>
        /// Built once in the static constructor; tests can replace it through the internal setter.
        /// </summary>
        private static OSInfo current;

        /// <summary>
        /// Initializes static members of the <see cref="OSInfo"/> class.
        /// </summary>
        static OSInfo()
        {
            // Create the OperatingSystem and managed CLR version
            OperatingSystem os = Environment.OSVersion;

            bool is64bitApp, is64bitOS;
            // Bitness is read before the name because the name lookup can touch the registry
            // through RegistryHelper.
            GetSystemArchitecture(out is64bitApp, out is64bitOS);

            current =
                new OSInfo
                {
                    PlatformId = os.Platform,
                    OSName = GetOsNameFromOperatingSystem(os),
                    Version = GetActualVersion(os.Version),
                    OsBitDepth = is64bitOS ? 64 : 32,
                    AppBitDepth = is64bitApp ? 64 : 32,
                };
        }
        /// <summary>
        /// Used by the static constructor's object initializer.
        /// </summary>
        internal OSInfo() { }

        /// <summary>
        /// Initial instatiation of the OSInfo
        /// </summary>
        /// <param name="platformId">platform Id</param>
        /// <param name="osName">formal name of OS</param>
        /// <param name="osBitDepth">OS bit depth</param>
        /// <param name="appBitDepth">application architecture bit depth</param>
        /// <param name="version">OS name, version and build number</param>
        public OSInfo(PlatformID platformId, OSName osName, int osBitDepth, int appBitDepth, Version version)
        {
            PlatformId = platformId;
            OSName = osName;
            OsBitDepth = osBitDepth;
            AppBitDepth = appBitDepth;
            Version = version;
        }

        #region Operating System Information
        /// <summary>
        /// Gets the OSInfo instance containing the current operating system information.
        /// </summary>
        public static OSInfo Current
        {
            get { return current; }
            internal set { current = value; }
        }

        /// <summary>
        /// Gets the PlatformId for the OSInfo instance
        /// </summary>
        public PlatformID PlatformId { get; internal set; }

        /// <summary>
        /// Gets the OS name, such as "Windows 7" or "Windows 10".
        /// </summary>
        public OSName OSName { get; internal set; }

        /// <summary>
        /// Gets the bit depth of the operating system.
        /// </summary>
        public int OsBitDepth { get; internal set; }

        /// <summary>
        /// Gets the bit depth of the application architecture.
        /// </summary>
        public int AppBitDepth { get; internal set; }

        /// <summary>
        /// Gets the major, minor and build number, not the detailed revision number for the OS.
        /// </summary>
        public Version Version { get; internal set; }

        /// <summary>
        /// Gets the double version of the Major and Minor numbers, which are the most pertinent for version comparisons.
        /// </summary>
        public double MajorMinorVersion
        {
            // For example, Version 6.3.9600 gives 6.3. The double form breaks down once Minor
            // reaches 10 or more.
            get { return GetMajorMinor(Version); }
        }

        /// <summary>
        /// Get the actual OS name.
        /// </summary>
        /// <param name="os">The operating system.</param>
        /// <returns>The OS name as a string.</returns>
        public static OSName GetOsNameFromOperatingSystem(OperatingSystem os)
        {
            OSName OSName = null;
            // Major plus Minor/10, so 6.2 gives 6.2. Exact == comparisons against 5.x work because
            // the same arithmetic produces the same double.
            double majorMinor = os.Version.Major + (os.Version.Minor / 10.0);
            if (majorMinor >= 11)
            {
                OSName = OSName.WindowsUnknown;
            }
            else if (majorMinor >= 6.1 && majorMinor < 11)
            {
                string productName = string.Empty;
                var registryHelper = new RegistryHelper();
                object keyValue = registryHelper.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", Microsoft.Win32.RegistryHive.LocalMachine);
                if (keyValue != null)
                    productName = keyValue.ToString();
                // Below 10 the reported version can differ from the real one, so the registry
                // CurrentVersion and CurrentBuild are used instead. For example, "6.3" and "9600"
                // combine to 6.3.9600.
                if(majorMinor < 10)
                {
                    // Determine the actual version from the registry
                    keyValue = registryHelper.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", Microsoft.Win32.RegistryHive.LocalMachine);
                    if (keyValue != null)
                    {
                        string versionStr = keyValue.ToString();
                        if (!string.IsNullOrEmpty(versionStr))
                        {                            
                            keyValue = registryHelper.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuild", Microsoft.Win32.RegistryHive.LocalMachine);
                            if (keyValue != null)
                            {
                                string buildStr = keyValue.ToString();
                                if (!string.IsNullOrEmpty(buildStr))
                                    versionStr = versionStr + "." + buildStr;
                            }
                            // A malformed registry string throws here and aborts the static
                            // constructor.
                            Version newVersion = new Version(versionStr);
                            majorMinor = newVersion.Major + (newVersion.Minor / 10.0);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(productName))
                    OSName = productName;
                else if (majorMinor >= 10 && majorMinor < 11)
                    OSName = OSName.Windows_10;
                else if (majorMinor >= 6.3 && majorMinor < 7)
                    OSName = OSName.Windows_8_1;
                else if (majorMinor >= 6.2 && majorMinor < 6.3)
                    OSName = OSName.Windows_8;
                else
                    OSName = OSName.Windows_7;
            }
            else if (majorMinor >= 6.0 && majorMinor < 6.1)
            {
                OSName = OSName.Windows_Vista;
            }
            else if (majorMinor == 5.2)
            {
                OSName = OSName.Windows_Svr_2003;
            }
            else if (majorMinor == 5.1)
            {
                OSName = OSName.Windows_XP;
            }
            else if (majorMinor == 5.0)
            {
                OSName = OSName.Windows_2000;
            }
            else if (majorMinor < 5)
            {
                OSName = OSName.WindowsUnknown;
            }

            return OSName;
        }

        #endregion

        /// <summary>
        /// Indicates whether this OSInfo instance is a higher version than the
        /// version indicated by the OSName provided
        /// </summary>
        /// <param name="name">The null-able OS name for comparison.</param>
        /// <returns>
        ///     true if OSName is higher than the Version provided,
        ///     false if OSName is the same or lower than the Version provided
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the version can not be determined.</exception>
        public bool IsHigherVersionThan(OSName name)
        {
            // Accepts the spellings that GetVersionFromName knows. Anything else throws rather
            // than answering false.
            Version version = GetVersionFromName(name);
            if (version == null)
                throw new InvalidOperationException(string.Format(Resources.Err_OSName_0_NotRecognized, name));
            return this.MajorMinorVersion > GetMajorMinor(version);
        }

        /// <summary>
        /// Indicates whether this OSInfo instance is a lower version than the
        /// version indicated by the OSName provided
        /// </summary>
        /// <param name="name">The null-able OS name for comparison.</param>
        /// <returns>
        ///     true if OSName is less than the Version provided,
        ///     false if OSName is the same or greater than the Version provided
        /// </returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the version can not be determined.</exception>
        public bool IsLowerVersionThan(OSName name)
        {
            Version version = GetVersionFromName(name);
            if (version == null)
                throw new InvalidOperationException(string.Format(Resources.Err_OSName_0_NotRecognized, name));
            return this.MajorMinorVersion < GetMajorMinor(version);
        }

        /// <summary>
        /// Attempts to determine the Windows Version from a given OS Name string
        /// </summary>
        /// <param name="name"></param>
        /// <returns>
        ///     the determined Windows Version (as a .NET Version);
        ///     null, if unable to determine the version
        /// </returns>
        public static Version GetVersionFromName(string name)
        {
            // Matching ignores case and surrounding spaces. A null name throws
            // NullReferenceException.
            switch(name.Trim().ToUpperInvariant())
            {
                // Windows 10 and Server 2016 report version 10.0.
                case "WINDOWS 10":
                case "WINDOWS SERVER 2016":
                    return new Version(10, 0);
                case "WINDOWS 8.1":
                case "WINDOWS SERVER 2012 R2":
                case "WINDOWS 2012 R2":
                    // Windows 8.1 and Server 2012 R2 share version 6.3
                    return new Version(6, 3);
                case "WINDOWS 8":
                case "WINDOWS SERVER 2012":
                case "WINDOWS 2012":
                    return new Version(6, 2);
                case "WINDOWS 7":
                case "WINDOWS SERVER 2008 R2":
                    return new Version(6, 1);
                case "WINDOWS SERVER 2008":
                case "WINDOWS 2008":
                case "WINDOWS VISTA":
                    return new Version(6, 0);
                case "WINDOWS SERVER 2003 R2":  // I don't know what would report this, but since we support it, return the correct version
                case "WINDOWS SERVER 2003":     // reports as Windows XP 64-bit
                case "WINDOWS XP 64-BIT EDITION":
                case "WINDOWS XP 64-BIT":       
                case "WINDOWS XP X64":
                case "WINDOWS XP 64":
                    return new Version(5, 2);
                case "WINDOWS XP":
                case "WINDOWS XP 32-BIT EDITION":
                case "WINDOWS XP 32-BIT":
                case "WINDOWS XP X86":
                case "WINDOWS XP 32":
                case "WINDOWS XP 86":
                    return new Version(5, 1);
                case "WINDOWS 2000":
                case "WINDOWS SERVER 2000":
                    return new Version(5, 0);
                default:
                    return null;
            }
        }

        internal static double GetMajorMinor(Version version)
        {
            return version.Major + (version.Minor / 10.0);
        }

        private static Version GetActualVersion(Version version)
        {
            double majorMinor = GetMajorMinor(version);
            if (majorMinor < 6.1 || majorMinor >= 10)
                return version;
            var registryHelper = new RegistryHelper();
            object keyValue = registryHelper.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", Microsoft.Win32.RegistryHive.LocalMachine);
            if (keyValue == null || string.IsNullOrEmpty(keyValue.ToString()))
                return version;
            string versionStr = keyValue.ToString();
            keyValue = registryHelper.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuild", Microsoft.Win32.RegistryHive.LocalMachine);
            if (keyValue != null && !string.IsNullOrEmpty(keyValue.ToString()))
                versionStr = versionStr + "." + keyValue.ToString();
            return new Version(versionStr);
        }

        /// <summary>
        /// A 32-bit process under WOW64 means the OS is 64-bit. An 8-byte IntPtr means both the OS
        /// and the process are 64-bit.
        /// </summary>
        internal static void GetSystemArchitecture(out bool is64bitApp, out bool is64bitOS)
        {
            is64bitApp = false;
            is64bitOS = false;
            bool is64bitProcess = false;
            // The export is probed first so that the P/Invoke is not called on systems that lack
            // it.
            if (DoesWin32MethodExist("kernel32.dll", "IsWow64Process"))
            {
                // Detect if we are on a 32-bit or 64-bit system
                Win32.IsWow64Process(Win32.GetCurrentProcess(), out is64bitProcess);
            }

            is64bitOS = is64bitProcess || (IntPtr.Size == 8);
            is64bitApp = is64bitOS && (IntPtr.Size == 8);
        }

        /// <summary>
        /// Uses GetModuleHandle, so the module must already be loaded; an unloaded DLL reports
        /// false.
        /// </summary>
        private static bool DoesWin32MethodExist(string moduleName, string methodName)
        {
            IntPtr moduleHandle = Win32.GetModuleHandle(moduleName);
            if (moduleHandle == IntPtr.Zero)
            {
                return false;
            }
            return (Win32.GetProcAddress(moduleHandle, methodName) != IntPtr.Zero);
        }
    }
}

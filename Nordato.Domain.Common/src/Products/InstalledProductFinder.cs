/*
 * Lists installed applications whose registry display name starts with NORDATO, returning each as
 * a pair of display name and display version. FindInstalledNordatoApps scans the machine-wide
 * uninstall key and then its Wow6432Node counterpart, where 32-bit programs on 64-bit Windows
 * register, and joins both results in that order. The static scan walks every subkey, keeps the
 * matches, and logs and skips a subkey whose values cannot be read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;
using log4net;

namespace Nordato.Domain.Common.Products
{
    /// <summary>
    /// Gets information about all nordato products from the registry
    /// </summary>
    public class InstalledProductFinder : IInstalledProductFinder
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Searched second, so entries from this view follow those from the native view in the
        /// combined list.
        /// </summary>
        private const string UninstallWow6432Key =
            @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(InstalledProductFinder));

        public IList<Tuple<string, string>> FindInstalledNordatoApps()
        {
            var installedApps = new List<Tuple<string, string>>();
            installedApps.AddRange(FindInstalledAppsInSubKey(UninstallKey));
            // Results are concatenated without removing duplicates, so an application registered
            // under both keys appears twice.
            installedApps.AddRange(FindInstalledAppsInSubKey(UninstallWow6432Key));
            return installedApps;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static IEnumerable<Tuple<string, string>> FindInstalledAppsInSubKey(string subkey)
        {
            var installedApps = new List<Tuple<string, string>>();
            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(subkey))
            {
                // A missing key gives null from OpenSubKey, which yields an empty result rather
                // than an error.
                if (uninstallKey != null)
                {
                    foreach (string s in uninstallKey.GetSubKeyNames())
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            using (RegistryKey key = uninstallKey.OpenSubKey(s))
                            {
                                if (key != null)
                                {
                                    // The try covers only the value reads for one subkey; a
                                    // failure there is logged and the scan moves on to the next
                                    // subkey.
                                    try
                                    {
                                        string displayName = key.GetValue("DisplayName") as string;
                                        // The name match is case-insensitive and checks only the
                                        // start of the name, so "Nordato TCD" is accepted and
                                        // "Foo Nordato" is not.
                                        if (!string.IsNullOrEmpty(displayName) &&
                                            displayName.StartsWith("NORDATO", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // Item2 is null when DisplayVersion is absent or not a
                                            // string, because of the as cast.
                                            installedApps.Add(new Tuple<string, string>(displayName,
                                                key.GetValue("DisplayVersion") as string));
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // swallow exception and log rather than failing completely
                                        Logger.Debug("Error reading registry for installed products\n" + e);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return installedApps;
        }
    }
}

/*
 * Wraps reads, writes and deletions in the Windows registry. Each method opens a hive on the local
 * machine and then a subkey under it, and it turns any exception or missing key into false or null
 * instead of throwing. The static members build on these methods. One looks up an install path in
 * two candidate locations and caches it. The other reads or sets an autostart entry under the Run
 * key that points into that install path, so enabling the entry depends on the install path
 * lookup.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.IO;

namespace Nordato.Common
{
    public class RegistryHelper
    {
        /// <summary>
        /// Instance logger, used only by CheckSpnIsSet.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(RegistryHelper));
        public bool CheckRegistry(string path, RegistryHive registryHive)
        {
            bool result = false;
            try
            {
                // An empty machine name makes OpenRemoteBaseKey open the hive on the local
                // machine, and every method here starts with this same call.
                using (RegistryKey hklM = RegistryKey.OpenRemoteBaseKey(registryHive, String.Empty))
                {
                    // The key is opened read-only because the method only tests whether it exists,
                    // so a present key with no values still gives true.
                    using (var nordatoKey = hklM.OpenSubKey(path, false))
                    {
                        if (nordatoKey != null)
                        {
                            result = true;
                            nordatoKey.Close();
                        }
                    }
                    hklM.Close();
                }
            }

            catch (Exception)
            {
                // Unable to connect the registry, may be firewall/other blocking this
                result = false;
            }
            return result;
        }

        public bool UpdateKeyValue(string path, RegistryHive registryHive, string key, object value, RegistryValueKind registryValueKind)
        {
            bool result = false;
            try
            {
                using (RegistryKey hklM = RegistryKey.OpenRemoteBaseKey(registryHive, String.Empty))
                {
                    // The key is opened writable. SetValue creates the value or overwrites an
                    // existing one, but the path itself must already exist, otherwise the method
                    // returns false without writing.
                    using (var nordatoKey = hklM.OpenSubKey(path, true))
                    {
                        if (nordatoKey != null)
                        {
                            nordatoKey.SetValue(key, value, registryValueKind);                            
                            result = true;
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Unable to connect the registry, may be firewall/other blocking this
                result = false;
            }
            return result;
        }

        public bool DeleteSubKeyTree(string path, RegistryHive registryHive, string subKey)
        {
            bool result = false;
            try
            {
                using (RegistryKey hklM = RegistryKey.OpenRemoteBaseKey(registryHive, String.Empty))
                {
                    using (var nordatoKey = hklM.OpenSubKey(path, true))
                    {
                        if (nordatoKey != null)
                        {
                            // Removes subKey and everything below it. If subKey does not exist the
                            // call throws, and the catch turns that into false.
                            nordatoKey.DeleteSubKeyTree(subKey);
                            result = true;
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Unable to connect the registry, may be firewall/other blocking this
                result = false;
            }
            return result;
        }

        public object ReadFromRegistry(string path, string keyValue, RegistryHive registryHive)
        {
            object result;

            try
            {
                using (RegistryKey hklM = RegistryKey.OpenRemoteBaseKey(registryHive, String.Empty))
                {
                    using (var nordatoKey = hklM.OpenSubKey(path))
                    {
                        if (nordatoKey == null)
                        {
                            // Returning from inside the using blocks still disposes both keys.
                            return null;
                        }
                        else
                        {
                            // GetValue yields null when the value name is absent, so callers
                            // cannot tell a missing value apart from a missing path or a failed
                            // read.
                            result = nordatoKey.GetValue(keyValue);

                            nordatoKey.Close();
                        }
                    }
                    hklM.Close();
                }
            }

            catch (Exception)
            {
                // Unable to connect the registry, may be firewall/other blocking this
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the policy key exists and the string form of the named value is
        /// exactly "1". A DWORD 1 or the string "1" passes, while "true", " 1" or 0 gives false, as
        /// does a missing key or value.
        /// </summary>
        public bool CheckSpnIsSet(string key)
        {
            // Check Policies key, it override the settings in other registry locations
            if (!CheckRegistry(@"Software\Policies\NORDATO\ServiceLocation", RegistryHive.LocalMachine))
            {
                log.InfoFormat("Path {0} : does not exist in the HKEY_LOCAL_MACHINE.", @"Software\Policies\NORDATO\ServiceLocation");
            }
            else
            {
                object customer = this.ReadFromRegistry(@"Software\Policies\NORDATO\ServiceLocation", key, RegistryHive.LocalMachine);
                if (customer == null)
                {
                    log.Info("IsSpn is not set in the registry.");
                    return false;
                }
                else
                {
                    if (customer.ToString() == "1")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static string _tcdInstallPath = null;

        private static string TcdInstallPath
        {
            get
            {
                // The field is set to empty before the lookup, so on a machine with neither entry
                // the empty string is cached and the registry is read only once.
                if (_tcdInstallPath == null)
                {
                    _tcdInstallPath = String.Empty;
                    RegistryHelper rh = new RegistryHelper();
                    // check Wow6432Node for match (64bit OS)
                    object o = rh.ReadFromRegistry(@"SOFTWARE\Wow6432Node\NORDATO\TCD", "InstallPath", RegistryHive.LocalMachine);
                    // The Wow6432Node location is tried first, and the other location is read only
                    // when that value is absent.
                    if (o != null)
                    {
                        _tcdInstallPath = Convert.ToString(o);
                    }
                    else
                    {
                        // check w/o Wow6432Node for match (32bit OS)
                        o = rh.ReadFromRegistry(@"SOFTWARE\NORDATO\TCD", "InstallPath", RegistryHive.LocalMachine);
                        if (o != null)
                        {
                            _tcdInstallPath = Convert.ToString(o);
                        }
                    }
                }
                return _tcdInstallPath;
            }
        }

        /// <summary>
        /// Checks the registry to see if the TCD installation is present on the machine.
        /// </summary>
        /// <returns><c>true</c> if TCD is installed; otherwise, <c>false</c>.</returns>
        public static bool IsTcdInstalled
        {
            get
            {
                // Empty means neither registry location held InstallPath, and an InstallPath
                // stored as an empty string also reads as not installed.
                return TcdInstallPath != String.Empty;
            }
        }

        private const string NordatoFileWatcher = "Nordato.FileWatcher.exe";

        public static bool IsFileWatcherEnabled
        {
            get
            {
                // The value is read from the registry on every access rather than cached, so it
                // reflects changes made by the setter or from outside the process.
                return !String.IsNullOrEmpty(FileWatcherPath);
            }
            set
            {
                // Enabling writes a quoted path so that spaces in the install directory survive.
                // For example, an install path of C:\Apps\TCD gives
                // "C:\Apps\TCD\Nordato.FileWatcher.exe" with the quotes included. If the install
                // path is empty, only the quoted file name is written.
                if (value)
                {
                    // write the full file path into the registry
                    var filePath = "\"" + Path.Combine(TcdInstallPath, NordatoFileWatcher) + "\"";
                    var rh = new RegistryHelper();
                    rh.UpdateKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", RegistryHive.LocalMachine, "NORDATOFileWatcher", filePath, RegistryValueKind.String);
                }
                else
                {
                    // delete the registry key if it exists
                    var rh = new RegistryHelper();
                    // Disabling removes the value. If the value is already absent, DeleteKeyValue
                    // returns false instead of throwing, so disabling twice does no harm.
                    rh.DeleteKeyValue(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", RegistryHive.LocalMachine, "NORDATOFileWatcher", RegistryValueKind.String);
                }
            }
        }

        private static string FileWatcherPath
        {
            get
            {
                string result = String.Empty;
                // return the value of the local machine registry's Run/NORDATOFileWatcher, or empty string if not present
                var rh = new RegistryHelper();
                object o = rh.ReadFromRegistry(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", "NORDATOFileWatcher", RegistryHive.LocalMachine);
                if (o != null)
                {
                    result = Convert.ToString(o);
                }

                return result;
            }
        }

        public bool DeleteKeyValue(string path, RegistryHive registryHive, string key, RegistryValueKind registryValueKind)
        {
            bool result = false;
            try
            {
                using (RegistryKey hklM = RegistryKey.OpenRemoteBaseKey(registryHive, String.Empty))
                {
                    using (var nordatoKey = hklM.OpenSubKey(path, true))
                    {
                        if (nordatoKey != null)
                        {
                            // DeleteValue throws when key is not present under path. The catch
                            // reports that as false, the same as a missing path or an access
                            // failure.
                            nordatoKey.DeleteValue(key);
                            result = true;
                        }
                    }
                }
            }

            catch (Exception)
            {
                // Unable to connect the registry, may be firewall/other blocking this
                result = false;
            }
            return result;
        }
    }
}

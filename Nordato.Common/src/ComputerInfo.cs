/*
 * Records a machine name and, only when it equals the local machine's name, the first IPv4 and
 * first IPv6 unicast address found on network interfaces that are up. Both constructors go through
 * Initialize, which stores the name and runs the address lookup. For any other machine name both
 * address properties stay null.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Nordato.Common
{
    /// <summary>
    /// Machine's network info
    /// </summary>
    public class ComputerInfo
    {
        /// <summary>
        /// A null or empty name falls back to the local machine's name.
        /// </summary>
        public ComputerInfo(string machineName)
        {
            if (string.IsNullOrEmpty(machineName))
            {
                Initialize(Environment.MachineName);
            }
            else
            {
                Initialize(machineName);
            }
        }

        public ComputerInfo()
        {
            Initialize(Environment.MachineName);
        }

        public string MachineName { get; private set; }
        public string ComputerIpV4Address { get; private set; }
        public string ComputerIpV6Address { get; private set; }

        #region Private Methods

        /// <summary>
        /// The != comparison is ordinal and case-sensitive, so the local name written in different
        /// case skips the lookup.
        /// </summary>
        private void LookupIpAddresses(string machineName)
        {
            if (machineName != Environment.MachineName)
            {
                return;
            }

            // A NetworkInformationException is swallowed. Any address found before it stays set,
            // and the constructor still completes.
            try
            {
                // Interfaces are visited in the order the system returns them, and down interfaces
                // are skipped. The first address of each family that is found wins.
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    foreach (var curIpAddr in nic.GetIPProperties().UnicastAddresses)
                    {
                        // Each family is set at most once; later addresses of the same family are
                        // ignored.
                        if (curIpAddr.Address.AddressFamily == AddressFamily.InterNetwork && string.IsNullOrEmpty(ComputerIpV4Address))
                        {
                            ComputerIpV4Address = curIpAddr.Address.ToString();
                        }
                        else if (curIpAddr.Address.AddressFamily == AddressFamily.InterNetworkV6 && string.IsNullOrEmpty(ComputerIpV6Address))
                        {
                            ComputerIpV6Address = curIpAddr.Address.ToString();
                        }

                        // The inner loop stops once both families have a value. If an interface
                        // lacks one family, the search goes on to later interfaces.
                        if (!string.IsNullOrEmpty(ComputerIpV4Address) && !string.IsNullOrEmpty(ComputerIpV6Address))
                        {
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(ComputerIpV4Address) && !string.IsNullOrEmpty(ComputerIpV6Address))
                    {
                        break;
                    }
                }
            }
            catch (NetworkInformationException)
            {
            }
        }

        /// <summary>
        /// Internal method to centralize all constructors 
        /// </summary>        
        private void Initialize(string machineName)
        {
            MachineName = machineName;

            if (!string.IsNullOrEmpty(machineName))
            {
                // Initialize is only called from constructors, where both addresses are still
                // null, so this check always passes.
                if (string.IsNullOrEmpty(ComputerIpV4Address) || string.IsNullOrEmpty(ComputerIpV6Address))
                {
                    LookupIpAddresses(machineName);
                }
            }
        }

        #endregion Private Methods
    }
}

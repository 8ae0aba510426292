using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using log4net;

namespace Nordato.Common
{
    /// <summary>
    /// Helper class for dealing with computer and dns issues.
    /// </summary>
    public class DnsHelper
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="DnsHelper"/> class from being created.
        /// </summary>
        protected DnsHelper() { }

        #region Class Fields
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DnsHelper));
        #endregion

        #region Static PackageCode Methods

        /// <summary>
        /// Creates a Fully Qualified Domain Name (FQDN) for the computer running this library. 
        /// Returns an empty string if no domain is found.
        /// </summary>
        /// <returns>FQDN for the current computer.</returns>
        public static string GetFullyQualifiedDomainName()
        {
            // get domain name from OS - doesn't throw an exception?!
            string domainName = String.Empty;
            try
            {
                domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            }
            catch (Exception) { }

            // fallback to trying to find
            if (String.IsNullOrEmpty(domainName))
            {
                string machineName = Environment.MachineName;
                IPHostEntry ipHost = null;
                try
                {
                    ipHost = Dns.GetHostEntry(String.Empty);
                }
                catch (Exception) { }

                if (ipHost != null)
                {
                    domainName = ipHost.HostName;
                    if (String.Equals(domainName, machineName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        domainName = String.Empty;
                    }
                    if (!String.IsNullOrEmpty(domainName) && domainName.Length > machineName.Length)
                    {
                        string[] hostSplit = domainName.Split('.');
                        if (hostSplit.Length > 0 && hostSplit[0].Equals(machineName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            domainName = domainName.Substring((machineName.Length + 1));
                        }
                    }
                }
            }

            Logger.Debug("Machine's domain name is " + domainName);

            return domainName;
        }

        public static bool GetResolvedConnecionIpAddress(string serverNameOrUrl, out IPAddress resolvedIpAddress)
        {
            bool success = false;
            IPAddress ipAddress = null;
            try
            {
                // try see if this is an ip address
                if (!IPAddress.TryParse(serverNameOrUrl, out ipAddress))
                {
                    // lookup ip
                    IPHostEntry hostEntry = Dns.GetHostEntry(serverNameOrUrl);
                    if (hostEntry != null && hostEntry.AddressList != null && hostEntry.AddressList.Length != 0)
                    {
                        // if just one use it. 
                        if (hostEntry.AddressList.Length == 1)
                        {
                            ipAddress = hostEntry.AddressList[0];
                            success = true;
                        }
                        else
                        {
                            // find first IpV4 address and use that.
                            foreach (var address in hostEntry.AddressList)
                            {
                                if (address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    ipAddress = address;
                                    success = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // if we parsed this as an ip address, it was a success
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
                ipAddress = null;
            }
            finally
            {
                resolvedIpAddress = ipAddress;
            }

            return success;
        }

        #endregion
    }
}

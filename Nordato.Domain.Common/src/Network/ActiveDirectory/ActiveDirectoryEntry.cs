using System;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security;
using log4net;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Provides access to the entry of a node in AD Directory.
    /// </summary>
    public class ActiveDirectoryEntry : IActiveDirectoryEntry
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryEntry));

        #region Public Methods

        /// <summary>
        /// Connects to directory entry.
        /// </summary>
        /// <param name="ldapConnection">The LDAP connection.</param>
        /// <param name="userNameParam">The user name.</param>
        /// <param name="passWordParam">The password.</param>
        /// <returns>The directory entry.</returns>
        public DirectoryEntry ConnectToDirectoryEntry(string ldapConnection, string userNameParam = null, SecureString passWordParam = null)
        {
            // Returns null when the connection string is null or empty, and also when every route
            // tried fails.
            DirectoryEntry directoryEntry = null;
            string authentication = string.Empty;
            bool connected = false;
            string name = string.Empty;

            if (!string.IsNullOrEmpty(ldapConnection))
            {
                // Credentials are used only when a user name and a non-null password are both
                // given. If a user name comes with an empty password, no route is tried at all, so
                // the result is null.
                if (!string.IsNullOrEmpty(userNameParam) && passWordParam != null)
                {
                    // Use simple authentication to Authenticate to the Ldap directory.
                    if (passWordParam.Length > 0)
                    {
                        // DirectoryEntry does not contact the server when it is constructed, so
                        // reaching this branch without an exception does not prove that the bind
                        // worked. Failures are logged and not rethrown.
                        try
                        {
                            directoryEntry = LdapSimpleAuthentication(ldapConnection, userNameParam, passWordParam, out connected, out authentication, out name);  
                        }
                        catch (Exception ex)
                        {                        
                            Logger.WarnFormat("LDAP simple authentication failed: {0}", ex.Message);
                        }
                    }
                }
                else
                {
                    // Without credentials, a secure bind as the current process identity is tried
                    // first, and anonymous is tried next.
                    try
                    {
                        // Try default authentication.
                        directoryEntry = LdapDefaultAuthentication(ldapConnection, out connected, out authentication, out name);
                    }
                    catch (Exception ex)
                    {
                        Logger.WarnFormat("LDAP default authentication failed: {0}", ex.Message);
                    }                    

                    // Try anonymous authentication if this fails.
                    if (!connected)
                    {
                        try
                        {
                            directoryEntry = LdapAnonymousAuthentication(ldapConnection, out connected, out authentication, out name);
                        }
                        catch (Exception ex)
                        {
                            Logger.WarnFormat("LDAP anonymous authentication failed. {0}", ex.Message);
                        }                        
                    }
                }

                // On failure, any partly built entry is dropped, so callers only need to test the
                // result for null.
                if (!connected)
                {
                    directoryEntry = null;
                    Logger.DebugFormat("Could not connect to LDAP: {0}", ldapConnection);
                }
                else
                {
                    Logger.DebugFormat("Connected to LDAP: {0}, {1} via {2}", name, ldapConnection, authentication);
                }
            }

            return directoryEntry;
        }

        /// <summary>
        /// Directory entry with Ldap simple authentication.
        /// </summary>
        /// <param name="ldapConnection">The LDAP connection.</param>
        /// <param name="userNameParam">The user name.</param>
        /// <param name="passWordParam">The password.</param>
        /// <param name="connected">if set to <c>true</c> [connected].</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private DirectoryEntry LdapSimpleAuthentication(string ldapConnection, string userNameParam, SecureString passWordParam, out bool connected, out string authentication, out string name)
        {
            DirectoryEntry directoryEntry = null;
            Logger.Debug("Trying to connect to LDAP simple authentication with credentials");

            // Starts as IntPtr.Zero so the finally block can run safely even if the marshalling
            // call throws.
            var passwordBytes = IntPtr.Zero;
            try
            {
                // The password exists as plain unmanaged memory only inside this try. The finally
                // block zeroes it and frees it straight after the entry is built.
                passwordBytes = Marshal.SecureStringToGlobalAllocUnicode(passWordParam);
                directoryEntry = new DirectoryEntry(ldapConnection, userNameParam, Marshal.PtrToStringUni(passwordBytes), AuthenticationTypes.ReadonlyServer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(passwordBytes);
                // The caller's SecureString is disposed here, so the same instance cannot be
                // passed in a second time.
                passWordParam.Dispose();
            }

            // Reading Name may be the first point at which the server is contacted.
            name = directoryEntry?.Name;
            connected = true;
            authentication = "Simple Authentication";

            return directoryEntry;
        }

        /// <summary>
        /// Directory entry with Ldap anonymous authentication.
        /// </summary>
        /// <param name="ldapConnection">The LDAP connection.</param>
        /// <param name="connected">if set to <c>true</c> [connected].</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private DirectoryEntry LdapAnonymousAuthentication(string ldapConnection, out bool connected, out string authentication, out string name)
        {
            DirectoryEntry directoryEntry = null;
            Logger.Debug("Trying to connect to LDAP anonymous authentication.");
            directoryEntry = new DirectoryEntry(ldapConnection, null, null, AuthenticationTypes.ReadonlyServer | AuthenticationTypes.Anonymous);
            // Reading Name here may make the bind happen early, so a failure is thrown inside the
            // caller's try block.
            name = directoryEntry.Name;
            connected = true;
            authentication = "Anonymous Authentication";

            return directoryEntry;
        }

        /// <summary>
        /// Directory entry with default authentication.
        /// </summary>
        /// <param name="ldapConnection">The LDAP connection.</param>
        /// <param name="connected">if set to <c>true</c> [connected].</param>
        /// <param name="authentication">The authentication.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private DirectoryEntry LdapDefaultAuthentication(string ldapConnection, out bool connected, out string authentication, out string name)
        {
            DirectoryEntry directoryEntry = null;
            Logger.Debug("Trying to connect to LDAP default authentication");
            // Null credentials with the Secure flag make the bind use the identity of the current
            // process.
            directoryEntry = new DirectoryEntry(ldapConnection, null, null, AuthenticationTypes.Secure | AuthenticationTypes.ReadonlyServer);
            name = directoryEntry.Name;
            connected = true;
            authentication = "Default Authentication";

            return directoryEntry;
        }

        #endregion
    }
}

using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security;
using System.Threading;
using log4net;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// The Active Directory Searcher Factory class
    /// </summary>
    /// <remarks>
    /// We need to query attribues. DirectorySearcher is more efficient.
    /// </remarks>
    public class DirectorySearcherFactory : IDirectorySearcherFactory
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DirectorySearcherFactory));

        /// <summary>
        /// The active directory entry
        /// </summary>
        private readonly ActiveDirectoryEntry activeDirectoryEntry = new ActiveDirectoryEntry();

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectorySearcherFactory"/> class.
        /// </summary>
        public DirectorySearcherFactory()
        {
            // Stays null until a searcher has been created successfully by one of the routes.
            DirectoryEntryObject = null;
        }

        /// <summary>
        /// Gets or sets the directory entry object.
        /// </summary>
        /// <value>
        /// The directory entry object.
        /// </value>
        public DirectoryEntry DirectoryEntryObject { get; set; }

        #region Public Methods

        /// <summary>
        /// Create searcher
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="useGlobalCatalog">if set to <c>true</c> [use global catalog].</param>
        /// <returns></returns>
        public DirectorySearcher CreateDirectorySearcher(CancellationToken token, string domainName, bool useGlobalCatalog)
        {
            // Errors other than cancellation are logged and null is returned. Only cancellation
            // reaches the caller.
            DirectorySearcher directorySearcher = null;
            try
            {
                token.ThrowIfCancellationRequested();

                // If searcher still null, try with Ldap
                {
                    // The global catalog is tried first when it is requested. If that fails, or it
                    // is not requested, the LDAP chain is used.
                    if (useGlobalCatalog)
                    {
                        directorySearcher = CreateDirectorySearcherUsingGlobalCatalog(token, domainName);
                    }

                    if (directorySearcher == null)
                    {
                        directorySearcher = CreateDirectorySearcherUsingLdap(token, domainName);
                    }
                    
                }

                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("CreateDirectorySearcher=> Operation Canceled Exception caught at {0}",ex);
                // Cancellation is rethrown so that the general catch below does not swallow it.
                throw;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CreateDirectorySearcher=> Exception caught at {0}", ex);
            }

            return directorySearcher;
        }

        /// <summary>
        /// Create Directory Searcher
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ldapConnection"></param>
        /// <param name="userNameParam"></param>
        /// <param name="passwordParam"></param>
        /// <returns>Directory Searcher</returns>
        public DirectorySearcher CreateDirectorySearcher(CancellationToken token, string ldapConnection, string userNameParam, SecureString passwordParam)
        {
            DirectorySearcher directorySearcher = null;
            try
            {
                token.ThrowIfCancellationRequested();

                {
                    // ConnectToDirectoryEntry disposes the password, so the SecureString passed in
                    // cannot be used again after this call.
                    DirectoryEntry directoryEntry = activeDirectoryEntry.ConnectToDirectoryEntry(ldapConnection, userNameParam, passwordParam);

                    if (directoryEntry != null)
                    {
                        Logger.InfoFormat("Getting DirectorySearcher for \"{0}\"", directoryEntry);
                        try
                        {
                            // A page size of 100 turns on paged searching, which lets result sets
                            // larger than the server's size limit come back in full.
                            directorySearcher = new DirectorySearcher(directoryEntry) { SearchScope = SearchScope.Subtree, PageSize = 100 };
                            // This is set only after the searcher has been built, so a failure
                            // here leaves the previous entry in place.
                            DirectoryEntryObject = directoryEntry;
                        }
                        catch (Exception ex)
                        {
                            Logger.ErrorFormat("Getting DirectorySearcher object for {0} failed: {1}", ldapConnection, ex.Message);
                        }
                    }
                    else
                    {
                        Logger.Debug("Cannot get the directory searcher because the namingContext is null.");
                    }
                }

                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("CreateDirectorySearcher=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CreateDirectorySearcher=> Exception caught at {0}", ex);
            }

            Logger.InfoFormat("AD Initialization to {0} {1}", ldapConnection, (directorySearcher != null) ? "Connected" : "Disconnected");

            return directorySearcher;
        }

        /// <summary>
        /// Creates the directory searcher using global catalog.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <returns></returns>
        private DirectorySearcher CreateDirectorySearcherUsingGlobalCatalog(CancellationToken token, string domainName)
        {
            DirectorySearcher directorySearcher = null;

            try
            {
                Logger.Debug("Trying to connect to AD using GC.");
                System.DirectoryServices.ActiveDirectory.Domain domain = System.DirectoryServices.ActiveDirectory.Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, domainName));
                token.ThrowIfCancellationRequested();

                if (domain != null)
                {
                    Forest forest = domain.Forest;
                    if (forest != null)
                    {
                        // FindGlobalCatalog is called twice, and the two calls may return
                        // different servers. The entry and the searcher are therefore not
                        // guaranteed to point at the same catalog.
                        DirectoryEntry directoryEntry = forest.FindGlobalCatalog().GetDirectoryEntry();
                        directorySearcher = forest.FindGlobalCatalog().GetDirectorySearcher();
                        directorySearcher.SearchScope = SearchScope.Subtree;
                        directorySearcher.PageSize = 100;
                        DirectoryEntryObject = directoryEntry;
                        Logger.Info("AD Initialization connection to GC Connected.");
                    }
                }

                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("CreateDirectorySearcherUsingGlobalCatalog=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.WarnFormat("Getting Forest.GlobalCatalog for {0} failed: {1}. Trying fallback.", domainName, ex.Message);
            }

            return directorySearcher;
        }

        /// <summary>
        /// Creates the directory searcher using LDAP.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <returns></returns>
        private DirectorySearcher CreateDirectorySearcherUsingLdap(CancellationToken token, string domainName)
        {
            DirectorySearcher directorySearcher = null;

            try
            {
                token.ThrowIfCancellationRequested();
                // The fallbacks run in order: the given domain, then the current machine's domain,
                // then the serverless rootDSE. The first result that is not null wins.
                DirectoryEntryConnection directoryEntryConnection = ConnectToDirectoryEntryUsingDomainNameAndRootDse(token, domainName);
                if (directoryEntryConnection == null)
                {
                    directoryEntryConnection = ConnectToDirectoryEntryUsingCurrentDomainNameAndRootDse(token);
                }

                if (directoryEntryConnection == null)
                {
                    directoryEntryConnection = ConnectToDirectoryEntryUsingRootDse(token);
                }

                if (directoryEntryConnection != null)
                {
                    directorySearcher = CreateDirectorySearcherUsingDirectoryEntry(token, directoryEntryConnection);
                }

                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("CreateDirectorySearcherUsingLdap=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CreateDirectorySearcherUsingLdap=> Exception caught at {0}", ex);
            }

            return directorySearcher;
        }

        /// <summary>
        /// Connects to directory entry using domain name and root dse.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <returns>
        /// By default, Active Directory Domains and Forests in Windows 2000 use NT LAN Manager (NTLM) standard-challenge security to authenticate directory clients.
        /// This causes issues using the AuthenticationTypes.Secure option when connecting to Active Directory objects.
        /// To explicitly connect to the RootDse as a secure binding within Windows 2000 you will have to set AuthenticationTypes.ServerBind AND AuthenticationTypes.Secure.
        /// See http://support.microsoft.com/default.aspx?scid=kb;en-us;325465 and http://support.microsoft.com/default.aspx?scid=KB;en-US;325472
        /// </returns>
        private DirectoryEntryConnection ConnectToDirectoryEntryUsingDomainNameAndRootDse(CancellationToken token, string domainName)
        {
            DirectoryEntryConnection directoryEntryConnection = null;
            string ldapConnection = string.Empty;

            // Throws a NullReferenceException if domainName is null. That exception is caught by
            // the caller and logged, and the LDAP chain is abandoned.
            if (domainName.Length > 0)
            {
                try
                {
                    ldapConnection = "LDAP://" + domainName + "/rootDSE";
                    Logger.InfoFormat("Trying to connect to {0}.", ldapConnection);
                    DirectoryEntry adEntry = activeDirectoryEntry.ConnectToDirectoryEntry(ldapConnection);
                    string namingContext = string.Empty;
                    token.ThrowIfCancellationRequested();

                    if (adEntry != null)
                    {
                        // A missing defaultNamingContext throws a NullReferenceException here. It
                        // is logged, and the next fallback is tried.
                        namingContext = adEntry.Properties["defaultNamingContext"].Value.ToString();
                        directoryEntryConnection = new DirectoryEntryConnection(adEntry, domainName, namingContext);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    Logger.DebugFormat("ConnectToDirectoryEntryUsingDomainNameAndRootDse=> Operation Canceled Exception caught at {0}", ex);
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.ErrorFormat("Getting RootEntry for {0} failed: {1}", ldapConnection, ex.Message);
                }
            }

            return directoryEntryConnection;
        }

        /// <summary>
        /// Connects to directory entry using current domain name and root dse.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// By default, Active Directory Domains and Forests in Windows 2000 use NT LAN Manager (NTLM) standard-challenge security to authenticate directory clients.
        /// This causes issues using the AuthenticationTypes.Secure option when connecting to Active Directory objects.
        /// To explicitly connect to the RootDse as a secure binding within Windows 2000 you will have to set AuthenticationTypes.ServerBind AND AuthenticationTypes.Secure.
        /// See http://support.microsoft.com/default.aspx?scid=kb;en-us;325465 and http://support.microsoft.com/default.aspx?scid=KB;en-US;325472
        /// </returns>
        private DirectoryEntryConnection ConnectToDirectoryEntryUsingCurrentDomainNameAndRootDse(CancellationToken token)
        {
            DirectoryEntryConnection directoryEntryConnection = null;
            string ldapConnection = string.Empty;
            try
            {
                // Throws when the machine is not joined to a domain. The exception is logged and
                // null is returned.
                string domainName = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain().Name;
                ldapConnection = "LDAP://" + domainName + "/rootDSE";
                Logger.InfoFormat("Trying to connect to {0}.", ldapConnection);
                DirectoryEntry adEntry = activeDirectoryEntry.ConnectToDirectoryEntry(ldapConnection);
                string namingContext = string.Empty;
                token.ThrowIfCancellationRequested();

                if (adEntry != null)
                {
                    namingContext = adEntry.Properties["defaultNamingContext"].Value.ToString();
                    directoryEntryConnection = new DirectoryEntryConnection(adEntry, domainName, namingContext);
                }
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("ConnectToDirectoryEntryUsingCurrentDomainNameAndRootDse=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.WarnFormat("Getting RootEntry for {0} failed: {1}", ldapConnection, ex.Message);
            }

            return directoryEntryConnection;
        }

        /// <summary>
        /// Connects to directory entry using root dse.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// By default, Active Directory Domains and Forests in Windows 2000 use NT LAN Manager (NTLM) standard-challenge security to authenticate directory clients.
        /// This causes issues using the AuthenticationTypes.Secure option when connecting to Active Directory objects.
        /// To explicitly connect to the RootDse as a secure binding within Windows 2000 you will have to set AuthenticationTypes.ServerBind AND AuthenticationTypes.Secure.
        /// See http://support.microsoft.com/default.aspx?scid=kb;en-us;325465 and http://support.microsoft.com/default.aspx?scid=KB;en-US;325472
        /// </returns>
        private DirectoryEntryConnection ConnectToDirectoryEntryUsingRootDse(CancellationToken token)
        {
            DirectoryEntryConnection directoryEntryConnection = null;
            string ldapConnection = string.Empty;

            try
            {
                string domainName = string.Empty;
                ldapConnection = "LDAP://rootDSE";
                Logger.Debug(ldapConnection);
                DirectoryEntry adEntry = activeDirectoryEntry.ConnectToDirectoryEntry(ldapConnection);
                string namingContext = string.Empty;
                token.ThrowIfCancellationRequested();

                if (adEntry != null)
                {
                    namingContext = adEntry.Properties["defaultNamingContext"].Value.ToString();
                    // dnsHostName is the server that answered the serverless bind, and it is used
                    // as the host in the later LDAP path.
                    domainName = adEntry.Properties["dnsHostName"].Value.ToString();
                    ldapConnection = "LDAP://" + domainName + "/rootDSE";
                    Logger.Debug(ldapConnection);
                    directoryEntryConnection = new DirectoryEntryConnection(adEntry, domainName, namingContext);
                }
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("ConnectToDirectoryEntryUsingRootDse=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.WarnFormat(" Getting RootEntry for {0} failed: {1}.", ldapConnection, ex.Message);
            }

            return directoryEntryConnection;
        }

        /// <summary>
        /// Creates the directory searcher using directory entry.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="directoryEntryConnection">The directory entry connection.</param>
        /// <returns></returns>
        private DirectorySearcher CreateDirectorySearcherUsingDirectoryEntry(CancellationToken token, DirectoryEntryConnection directoryEntryConnection)
        {
            DirectorySearcher directorySearcher = null;
            DirectoryEntry root = directoryEntryConnection.RootEntry;
            string domainName = directoryEntryConnection.DomainName;
            string namingContext = directoryEntryConnection.NamingContext;

            try
            {
                if (root != null && !string.IsNullOrEmpty(namingContext))
                {
                    // The rootDSE entry is recorded first. The nested CreateDirectorySearcher call
                    // replaces it with the naming-context entry when that call succeeds.
                    DirectoryEntryObject = root;
                    namingContext = domainName.Length > 0 ? "LDAP://" + domainName + "/" + namingContext : "LDAP://" + namingContext;
                    // Null credentials lead to the default bind first and then the anonymous bind.
                    directorySearcher = CreateDirectorySearcher(token, namingContext, null, null);
                }

                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException ex)
            {
                Logger.DebugFormat("CreateDirectorySearcherUsingDirectoryEntry=> Operation Canceled Exception caught at {0}", ex);
                throw;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CreateDirectorySearcherUsingDirectoryEntry=> Exception caught at {0}", ex);
            }

            return directorySearcher;
        }

        #endregion

        /// <summary>
        /// Provide a class to hold on the rootEntry, domainName and namingContext for a connection.
        /// </summary>
        private class DirectoryEntryConnection
        {
            /// <summary>
            /// The root entry.
            /// </summary>
            public readonly DirectoryEntry RootEntry;

            /// <summary>
            /// The domain name.
            /// </summary>
            public readonly string DomainName;

            /// <summary>
            /// The naming context.
            /// </summary>
            public readonly string NamingContext;

            /// <summary>
            /// Initializes a new instance of the <see cref="DirectoryEntryConnection"/> class.
            /// </summary>
            /// <param name="rootEntry">The root entry.</param>
            /// <param name="domainName">Name of the domain.</param>
            /// <param name="namingContext">The naming context.</param>
            public DirectoryEntryConnection(DirectoryEntry rootEntry, string domainName, string namingContext)
            {
                this.RootEntry = rootEntry;
                this.DomainName = domainName;
                this.NamingContext = namingContext;
            }
        }
    }

}

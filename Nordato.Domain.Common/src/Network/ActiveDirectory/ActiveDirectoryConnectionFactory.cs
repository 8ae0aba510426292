/*
 * Hands out Active Directory connections from a cache. There is one shared primary connection
 * under a fixed key, and one alternate connection per LDAP path or domain name under a key built
 * from that text. A cached connection is reused only after a live RefreshCache on its own entry
 * succeeds; otherwise it is dropped and a new one is built through the exclusive execution
 * manager, which is given a time limit in milliseconds. Only connections with both an entry and a
 * searcher are cached, with a sliding expiry read from app settings, and the removal callback
 * disposes a connection when its entry expires.
 */
namespace Nordato.Domain.Common.Network.ActiveDirectory
{
	using Nordato.Common;
	using Nordato.Common.Cache;
	using Nordato.Common.Threading;
	using System;
	using System.Runtime.Caching;
	using System.Security;
	using log4net;

    public class ActiveDirectoryConnectionFactory : IActiveDirectoryConnectionFactory
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryConnectionFactory));

		private readonly ICacheManager cacheManagerObject;
        private readonly IExclusiveExecutionManager<IActiveDirectoryConnection> activeDirectoryConnectionAccessManager;
		/// <summary>
		/// Loaded lazily by GetActiveDirectoryConnectionCacheExpiryMinutes and then kept for the
		/// factory's lifetime.
		/// </summary>
		private int? activeDirectoryConnectionCacheExpiryMinutes;

        public ActiveDirectoryConnectionFactory(ICacheManager cache, IExclusiveExecutionManager<IActiveDirectoryConnection> accessManager)
        {
            this.cacheManagerObject = cache;
            this.activeDirectoryConnectionAccessManager = accessManager;
        }

        /// <summary>
        /// The primary key has no domain or global-catalog part, so any cached primary connection
        /// is returned whatever domain is passed. Credentials are always null on this path.
        /// </summary>
        public IActiveDirectoryConnection GetConnection(bool globalCatalog, string domain, int activeDirectoryTimeoutSec, int directorySearchTimeoutSec)
        {
			var cachedActiveDirectoryConnectionResult = this.GetCachedActiveDirectoryConnection();

			return this.ActiveDirectoryConnection(globalCatalog, domain, null, null, cachedActiveDirectoryConnectionResult, true, activeDirectoryTimeoutSec, directorySearchTimeoutSec);
		}

		public IActiveDirectoryConnection GetAlternateConnection(string ldapStringOrDomainName, string userNameParam, SecureString passwordParam)
		{
			var cachedAlternateActiveDirectoryConnectionResult = this.GetCachedAlternateActiveDirectoryConnection(ldapStringOrDomainName);

			var globalCatalog = false;

			if (!ldapStringOrDomainName.StartsWith("LDAP://", StringComparison.InvariantCultureIgnoreCase))
			{
				globalCatalog = !ldapStringOrDomainName.StartsWith("GC://", StringComparison.InvariantCultureIgnoreCase);
			}

			// Unlike GetConnection, both timeouts come from the global context rather than from
			// the caller.
			var activeDirectoryTimeoutSec = Global.GlobalContextReader.GetActiveDirectoryClientTimeout();
			var directorySearchTimeoutSec = Global.GlobalContextReader.GetDirectorySearcherClientTimeout();

			return this.ActiveDirectoryConnection(globalCatalog, ldapStringOrDomainName, userNameParam, passwordParam, cachedAlternateActiveDirectoryConnectionResult, false, activeDirectoryTimeoutSec, directorySearchTimeoutSec);
		}

		public IActiveDirectoryConnection GetCachedActiveDirectoryConnection()
        {
			var adConnectionCacheKey = this.CreateActiveDirectoryConnectionCacheKey();
            return this.cacheManagerObject.GetCachedItem(adConnectionCacheKey) as IActiveDirectoryConnection;
        }

		public IActiveDirectoryConnection GetCachedAlternateActiveDirectoryConnection(string ldapStringOrDomainName)
		{
			var adConnectionCacheKey = this.CreateAlternateActiveDirectoryConnectionCacheKey(ldapStringOrDomainName);
			return this.cacheManagerObject.GetCachedItem(adConnectionCacheKey) as IActiveDirectoryConnection;
		}

		private IActiveDirectoryConnection ActiveDirectoryConnection(bool globalCatalog, string domain, string userNameParam, SecureString passwordParam, IActiveDirectoryConnection cacheResult, bool isPrimaryLookUp, int activeDirectoryTimeoutSec, int directorySearchTimeoutSec)
		{
			// There are three possible results: a verified cached connection, a freshly built one,
			// or null.
			IActiveDirectoryConnection adConnection = null;

			if (cacheResult != null)
			{
				Logger.Debug(domain + " active Directory connection cache is not null.  Check if the cache connection is valid.");

				// Cached connections are checked through their own entry, so with the credentials
				// they were made with, before reuse. This costs a round trip to the directory on each
				// call.
				if (cacheResult.DirectoryEntryObject != null && cacheResult.DirectorySearcherObject != null)
				{
					// The key this lookup cached its connection under.
					var cacheKey = isPrimaryLookUp ? this.CreateActiveDirectoryConnectionCacheKey() : this.CreateAlternateActiveDirectoryConnectionCacheKey(domain);
					try
					{
						if (Exists(cacheResult.DirectoryEntryObject))
						{
							Logger.DebugFormat("Cache connection is valid: {0}. Get Active Directory connection from cache.", domain);

							adConnection = cacheResult;
						}
						else
						{
							Logger.DebugFormat("Cached connection is invalid: {0}. Get a new Active Directory connection.", domain);

							// The stale entry is removed before rebuilding. This removal is not an
							// expiry, so the removal callback does not dispose the stale
							// connection.
							cacheManagerObject.RemoveCachedItem(cacheKey);

							adConnection = GetActiveDirectoryConnection(globalCatalog, domain, userNameParam, passwordParam, isPrimaryLookUp, activeDirectoryTimeoutSec, directorySearchTimeoutSec);
						}
					}
					catch (Exception ex)
					{
						// A throw from the check removes the entry but leaves adConnection null.
						// This call therefore returns null, and only a later call builds a new
						// connection.
						Logger.DebugFormat("Cannot connect to Active Directory: {0}. Error: {1}", domain, ex);

						cacheManagerObject.RemoveCachedItem(cacheKey);
					}
				}
				else
				{
					Logger.DebugFormat("The Directory Entry or Directory Searcher from the cache is null. Get a new Active Directory connection: {0}", domain);

					// Here the old entry is not removed before building; the new connection is
					// added under the same key.
					adConnection = GetActiveDirectoryConnection(globalCatalog, domain, userNameParam, passwordParam, isPrimaryLookUp, activeDirectoryTimeoutSec, directorySearchTimeoutSec);
				}
			}
			else
			{
				Logger.DebugFormat("Active Directory connection cache is null.  Get a new Active Directory connection: {0}.", domain);

				adConnection = GetActiveDirectoryConnection(globalCatalog, domain, userNameParam, passwordParam, isPrimaryLookUp, activeDirectoryTimeoutSec, directorySearchTimeoutSec);
			}

			return adConnection;
		}

		/// <summary>
		/// Answers as DirectoryEntry.Exists does, false when the object is gone and a throw for any
		/// other failure, but binds with the entry's own credentials rather than the process's.
		/// </summary>
		private static bool Exists(System.DirectoryServices.DirectoryEntry directoryEntry)
		{
			try
			{
				directoryEntry.RefreshCache();
				return true;
			}
			catch (System.Runtime.InteropServices.COMException ex) when (ex.ErrorCode == unchecked((int)0x80072030))
			{
				// Only this one error code is answered with false. Every other exception leaves
				// the method and is handled by the caller's catch, which drops the cache entry.
				return false;
			}
		}

		private IActiveDirectoryConnection GetActiveDirectoryConnection(bool globalCatalog, string domain, string userNameParam, SecureString passwordParam, bool isPrimaryLookUp, int activeDirectoryTimeoutSec, int directorySearchTimeoutSec)
		{
			Logger.Debug("Create new Active Directory connection and store it into the cache.");

			// The connection, and with it its FindOne probe, runs inside the access manager with
			// the timeout converted to milliseconds: 15 seconds becomes 15000.
			var adConnection = this.activeDirectoryConnectionAccessManager.Invoke(cancelToken => new ActiveDirectoryConnection(cancelToken, domain, userNameParam, passwordParam, globalCatalog, directorySearchTimeoutSec), activeDirectoryTimeoutSec * 1000);

			// A connection missing either object is not cached, and null is returned instead.
			if (adConnection != null && adConnection.DirectoryEntryObject != null && adConnection.DirectorySearcherObject != null)
			{
				if (isPrimaryLookUp)
				{
					this.AddActiveDirectoryConnection(adConnection, TimeSpan.FromMinutes(GetActiveDirectoryConnectionCacheExpiryMinutes()));
				}
				else
				{
					Logger.Debug("Caching Alternate Active Directory connection and store it into the cache.");
					this.AddAlternateActiveDirectoryConnection(adConnection, TimeSpan.FromMinutes(GetActiveDirectoryConnectionCacheExpiryMinutes()), domain);
				}
			}
			else
			{
				Logger.Warn("Active directory is down. Cannot cache the connection.");
				adConnection = null;
			}

			return adConnection;
		}

		private void AddActiveDirectoryConnection(IActiveDirectoryConnection connection, TimeSpan maximumExpiryDate)
        {
			this.AddActiveDirectoryConnectionWithFullyFormedKey(this.CreateActiveDirectoryConnectionCacheKey(), connection, maximumExpiryDate);
        }

		private void AddAlternateActiveDirectoryConnection(IActiveDirectoryConnection connection, TimeSpan maximumExpiryDate, string ldapStringOrDomainName)
        {
			this.AddActiveDirectoryConnectionWithFullyFormedKey(this.CreateAlternateActiveDirectoryConnectionCacheKey(ldapStringOrDomainName), connection, maximumExpiryDate);
        }

		private string CreateAlternateActiveDirectoryConnectionCacheKey(string ldapStringOrDomainName)
        {
			return "AlternateADConnection" + ":" + ldapStringOrDomainName;
        }

        private string CreateActiveDirectoryConnectionCacheKey()
        {
			return "ADConnection";
        }

		private void AddActiveDirectoryConnectionWithFullyFormedKey(string fullKey, IActiveDirectoryConnection connection, TimeSpan maximumExpiryDate)
        {
            var policy = this.CreateCacheItemPolicyWithSlidingExpiration(CacheItemPriority.Default, maximumExpiryDate);

			this.cacheManagerObject.AddCacheItemWithPolicy(fullKey, connection, policy, true);
        }

        private CacheItemPolicy CreateCacheItemPolicyWithSlidingExpiration(CacheItemPriority priority, TimeSpan slidingExpiration)
        {
            // Every entry gets its own policy with this factory's callback attached, so each
            // expiry calls back into the factory that added the entry.
            var policy = new CacheItemPolicy { Priority = priority, SlidingExpiration = slidingExpiration };
            policy.RemovedCallback += this.ActiveDirectoryCacheEntryRemoved;
            return policy;
        }

        private void ActiveDirectoryCacheEntryRemoved(CacheEntryRemovedArguments removedArguments)
        {
			// Only expiry disposes a connection; entries removed for any other reason, such as
			// RemoveCachedItem, are not disposed here. The two prefixes differ, so at most one of
			// these branches runs for a given key.
			if (removedArguments.RemovedReason == CacheEntryRemovedReason.Expired
			    && removedArguments.CacheItem.Key.StartsWith("ADConnection", StringComparison.InvariantCulture))
			{
                this.Remove(removedArguments);
			}

			if (removedArguments.RemovedReason == CacheEntryRemovedReason.Expired
				&& removedArguments.CacheItem.Key.StartsWith("AlternateADConnection", StringComparison.InvariantCulture))
            {
                this.Remove(removedArguments);
            }
        }

		private void Remove(CacheEntryRemovedArguments removedArguments)
		{
			Logger.DebugFormat("Cache expired for {0}.", removedArguments.CacheItem.Key);

			// A value that is not an IActiveDirectoryConnection is only logged.
			var adConnection = removedArguments.CacheItem.Value as IActiveDirectoryConnection;

			if (adConnection != null)
			{
				Logger.Debug("Dispose the active directory connection. Cache expired.");
				adConnection.Dispose();
			}
		}

		private int GetActiveDirectoryConnectionCacheExpiryMinutes()
		{
			// The first call reads the setting, passing 5 as its second argument; later calls
			// reuse the stored minutes. A value of 5 gives a five-minute sliding window.
			if (!this.activeDirectoryConnectionCacheExpiryMinutes.HasValue)
			{
				this.activeDirectoryConnectionCacheExpiryMinutes = AppSettingsHelper.GetIntSetting("ActiveDirectoryConnectionCacheExpiryMinutes", 5);

				Logger.DebugFormat("Setting Active Directory Connection sliding cache expiry to {0} minutes", this.activeDirectoryConnectionCacheExpiryMinutes);
			}

			return this.activeDirectoryConnectionCacheExpiryMinutes.Value;
		}
	}
}

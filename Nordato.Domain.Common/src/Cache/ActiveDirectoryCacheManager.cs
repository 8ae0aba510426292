/*
 * Fronts several Active Directory caches. Login-user lookups and writes go to the login-user
 * cache, and recipient attributes and group results go to the recipient cache. Attribute and
 * group-membership reads try the recipient cache first, then fall back to the login-user cache.
 * RefreshRecipientCache walks recipient entries from the most recently accessed, asks Active
 * Directory again through the worker for recently used, refreshable groups and attributes, and
 * pushes out the expiry on success. CullRecipientCache prunes expired users, groups and
 * attributes, measures each entry by its JSON length, and removes whole entries until the total
 * fits the size limit. Only the refresh is serialized by syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using Nordato.Common.Cache;
using Nordato.Common.Threading;
using Nordato.Domain.Common.Cache.RecipientCache;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Common.Network;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Cache
{
	public class ActiveDirectoryCacheManager : IActiveDirectoryCacheManager
	{
		private readonly ICacheManager cache;
		private readonly IActiveDirectoryWorker activeDirectoryWorker;
		private readonly ILoginUserActiveDirectoryCacheManager loginUserActiveDirectoryCache;
		private readonly IRecipientCacheManager recipientCacheManager;
		private readonly IActiveDirectoryConnectionFactory connectionFactory;
		private readonly IRemoteDesktopServices remoteDesktopServices;
		private readonly IUserCacheManager userCacheManager;
		/// <summary>
		/// Held for the whole of RefreshRecipientCache, so two refreshes (for example the timer's
		/// logged-in pass and a full pass) never work over the recipient entries at the same time.
		/// </summary>
		private readonly object syncRoot = new object();

		private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryCacheManager));

		/// <summary>
		/// Builds its own ActiveDirectoryWorker around the given exclusive-execution manager; the
		/// other constructor takes a ready-made worker instead.
		/// </summary>
		public ActiveDirectoryCacheManager(ICacheManager cacheManager, IActiveDirectoryConnectionFactory factoryConnection, ILoginUserActiveDirectoryCacheManager loginUserCacheManager,
			IRecipientCacheManager recipientCacheManager, IRemoteDesktopServices remoteDesktopServices, IUserCacheManager userCache, IExclusiveExecutionManager<IEnumerable<Group>> accessManager)
		{
			cache = cacheManager;
			connectionFactory = factoryConnection;
			loginUserActiveDirectoryCache = loginUserCacheManager;
			this.recipientCacheManager = recipientCacheManager;
			this.remoteDesktopServices = remoteDesktopServices;
			userCacheManager = userCache;
			activeDirectoryWorker = new ActiveDirectoryWorker(accessManager);
		}


		public ActiveDirectoryCacheManager(ICacheManager cacheManager, IActiveDirectoryConnectionFactory factoryConnection, IActiveDirectoryWorker activeDirectoryWorker,
			ILoginUserActiveDirectoryCacheManager loginUserCacheManager, IRecipientCacheManager recipientCacheManager, IRemoteDesktopServices remoteDesktopServices, 
			IUserCacheManager userCache)
		{
			cache = cacheManager;
			connectionFactory = factoryConnection;
			loginUserActiveDirectoryCache = loginUserCacheManager;
			this.recipientCacheManager = recipientCacheManager;
			this.remoteDesktopServices = remoteDesktopServices;
			userCacheManager = userCache;
			this.activeDirectoryWorker = activeDirectoryWorker;
		}

		public void AddLoginUserAttribute(string username, string attributeName, string attributeValue, int timeToDie)
		{
			loginUserActiveDirectoryCache.AddActiveDirectoryAttribute(username, attributeName, attributeValue, timeToDie);
		}

		public void AddLoginUserAttributes(string username, Dictionary<string, string> attributes, int timeToDie)
		{
			loginUserActiveDirectoryCache.AddActiveDirectoryAttributes(username, attributes, timeToDie);
		}

		public string GetCachedLoginUserAttribute(string username, string attributeName)
		{
			return loginUserActiveDirectoryCache.GetCachedAttributeValue(username, attributeName);
		}

		public List<ActiveDirectoryGroup> GetCachedLoginUserGroups(string username)
		{
			return loginUserActiveDirectoryCache.GetCachedGroups(username);
		}

		public void AddLoginUserGroups(string username, List<ActiveDirectoryGroup> groups, int timeToDie)
		{
			loginUserActiveDirectoryCache.AddActiveDirectoryGroups(username, groups, timeToDie);
		}

		public void RemoveGroupsLoggedInUserCachedItem(string userName)
		{
			loginUserActiveDirectoryCache.RemoveGroupsCache(userName);
		}

		public void AddUserGroups(string username, List<ActiveDirectoryGroup> groups)
		{
			userCacheManager.AddActiveDirectoryGroups(username, groups);
		}

		public void AddActiveDirectoryAttribute(string recipientName, string userName, string attributeName, string attributeValue, DateTime maximumExpiryDate, bool canBeRefreshed)
		{
			recipientCacheManager.AddAttribute(recipientName, userName, attributeName, attributeValue, maximumExpiryDate, canBeRefreshed);
		}

		/// <summary>
		/// A non-null value from the recipient cache wins, and an empty string counts as a hit.
		/// Only a null there leads to the login-user cache, where recipientName serves as the user
		/// key. Null from both means the attribute is not cached.
		/// </summary>
		public string GetCachedAttribute(string recipientName, string userName, string attributeName)
		{
			var attributeValue = recipientCacheManager.GetAttributeValue(recipientName, userName, attributeName);
			if (attributeValue == null)
			{
				attributeValue = loginUserActiveDirectoryCache.GetCachedAttributeValue(recipientName, attributeName);
			}
			return attributeValue;
		}

		public void AddSearchGroup(string userEmail, string userName, string searchGroup, bool groupFound, DateTime maximumExpiryDate, bool canBeRefreshed)
		{
			recipientCacheManager.AddGroupMembership(userEmail, userName, searchGroup, groupFound, maximumExpiryDate, canBeRefreshed);
		}

		/// <summary>
		/// Returns true whenever an answer is known, first from the recipient cache and otherwise
		/// from the login-user groups cached under userEmail. If that group list exists, isInGroup
		/// tells whether any group's SamNameWithDomain equals groupName ignoring case. A present
		/// but non-matching list therefore yields true with isInGroup false. Returns false only
		/// when neither cache holds anything.
		/// </summary>
		public bool TryGetCachedGroupMembership(string userEmail, string userName, string groupName, out bool isInGroup)
		{
			if (recipientCacheManager.TryGetGroupMembership(userEmail, userName, groupName, out isInGroup))
			{
				return true;
			}

			var groups = loginUserActiveDirectoryCache.GetCachedGroups(userEmail);
			if (groups == null)
			{
				return false;
			}

			isInGroup = groups.Any(x => x.SamNameWithDomain.Equals(groupName, StringComparison.CurrentCultureIgnoreCase));
			return true;
		}

		public void RemoveCachedItem(string cacheKey)
		{
			cache.RemoveCachedItem(cacheKey);
		}

		public void RefreshRecipientCache(bool activeDirectoryUseGlobalCatalog, string activeDirectoryDomainName,
			int activeDirectoryIdleTimeMinutes, int timeToDieMinutes, bool loggedinUsersOnly)
		{
			// Fire and forget version of locked on is complicated. Let .NET do the nasty work for us.
			lock (syncRoot)
			{
				string cacheRefreshMessage;
				var refreshTypeForMessage = string.Empty;
				if (loggedinUsersOnly)
				{
					cacheRefreshMessage = "Logged-in users Recipient Cache Refresh";
					refreshTypeForMessage = " by a logged-in user";
				}
				else
				{
					cacheRefreshMessage = "Recipient Cache Refresh";
				}
				Logger.DebugFormat("{0} started.", cacheRefreshMessage);

				// Both timeouts come from global configuration and go to the connection factory
				// together with the caller's catalog and domain settings.
				var timeoutMilliseconds = GlobalContextReader.GetActiveDirectoryClientTimeout();
				var directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();
				var activeDirectoryConnection = connectionFactory.GetConnection(activeDirectoryUseGlobalCatalog, activeDirectoryDomainName, timeoutMilliseconds, directorySearcherClientTimeout);

				// When the directory does not respond, nothing is refreshed; the early return also
				// releases the lock.
				if (!activeDirectoryWorker.IsActiveDirectoryOnLine(activeDirectoryConnection))
				{
					Logger.WarnFormat("Active Directory is offline. The {0} is exiting.", cacheRefreshMessage);
					return;
				}

				// SortedList keeps keys in ascending order, so the Reverse below visits the latest
				// LastAccessed first. Keys must be unique, so only the first entry seen with a
				// given timestamp is kept; any other entry sharing it is not refreshed in this
				// pass.
				var cacheItemsByAccessTimeMostRecentFirst = new SortedList<DateTime, RecipientCacheItem>();
				// Session user names on this machine; they matter only when loggedinUsersOnly is
				// set.
				var loggedInUsers = remoteDesktopServices.ListUsers(Environment.MachineName);
				foreach (var keyValuePair in recipientCacheManager.GetKeyValuePairs())
				{
					var cacheItem = keyValuePair.Value;
					if (!cacheItemsByAccessTimeMostRecentFirst.ContainsKey(cacheItem.LastAccessed))
					{
						cacheItemsByAccessTimeMostRecentFirst.Add(cacheItem.LastAccessed, cacheItem);
					}
				}
				foreach (var cacheItemByAccessTime in cacheItemsByAccessTimeMostRecentFirst.Reverse())
				{
					var cacheItem = cacheItemByAccessTime.Value;
					// An entry is refreshed when it was used recently and, in a logged-in-only
					// pass, when one of its Users matches a session user. Otherwise it is logged
					// and skipped.
					var recentlyAccessed = cacheItem.RecentlyUsed(activeDirectoryIdleTimeMinutes);
					var refreshItem = false;
					if (recentlyAccessed)
					{
						if (loggedinUsersOnly)
						{
							refreshItem = ItemInUseByLoggedInUsers(loggedInUsers, cacheItem);
						}
						else
						{
							refreshItem = true;
						}
					}
					else
					{
						Logger.DebugFormat("Recipient '{0}' will not be refreshed because it has not been recently accessed.", cacheItem.EmailAddress);
					}
					if (refreshItem)
					{
						Logger.DebugFormat("Refreshing Recipient '{0}' because it is has been recently accessed{1}.", cacheItem.EmailAddress, refreshTypeForMessage);
						// Computed once per entry, so every successful group or attribute refresh
						// sets the same expiry: timeToDieMinutes 30 at 10:00 gives 10:30. A failed
						// refresh leaves the expiry as it was.
						var newExpiryDateIfRefreshAttemptedAndSuccessful = DateTime.Now.AddMinutes(timeToDieMinutes);
						// ToList takes a snapshot of the groups, so the loop walks a fixed list. A
						// group is queried only if it was used recently and is refreshable.
						foreach (var recipientGroup in cacheItem.Groups.ToList())
						{
							if (recipientGroup.RecentlyUsed(activeDirectoryIdleTimeMinutes))
							{
								if (recipientGroup.CanBeRefreshed)
								{
									var itemWasRefreshed = RefreshGroup(activeDirectoryConnection, cacheItem, recipientGroup);
									if (itemWasRefreshed)
									{
										recipientCacheManager.UpdateExpiry(cacheItem.EmailAddress, newExpiryDateIfRefreshAttemptedAndSuccessful);
									}
								}
								else
								{
									Logger.DebugFormat("Group '{0}' will not be refreshed because it is not refresh-able.", recipientGroup.GroupName);
								}
							}
							else
							{
								Logger.DebugFormat("Group '{0}' will not be refreshed because it has not been recently accessed.", recipientGroup.GroupName);
							}
						}
						// Attributes follow the same rules as groups, and each success calls
						// UpdateExpiry with the same date.
						foreach (var attribute in cacheItem.Attributes.ToList())
						{
							if (attribute.RecentlyUsed(activeDirectoryIdleTimeMinutes))
							{
								if (attribute.CanBeRefreshed)
								{
									var itemWasRefreshed = RefreshAttribute(activeDirectoryConnection, cacheItem, attribute);
									if (itemWasRefreshed)
									{
										recipientCacheManager.UpdateExpiry(cacheItem.EmailAddress, newExpiryDateIfRefreshAttemptedAndSuccessful);
									}
								}
								else
								{
									Logger.DebugFormat("Attribute '{0}' will not be refreshed because it is not refresh-able.", attribute.AttributeName);
								}
							}
							else
							{
								Logger.DebugFormat("Attribute '{0}' will not be refreshed because it has not been recently accessed.", attribute.AttributeName);
							}
						}
					}
				}

				Logger.DebugFormat("{0} completed.", cacheRefreshMessage);
			} // end of lock
		}

		public void CullRecipientCache(int timeToDieMinutes, int maxCacheSizeBytes)
		{
			// A non-positive limit throws before any pruning or logging happens.
			if (maxCacheSizeBytes <= 0)
			{
				throw new ArgumentException("maxCacheSizeBytes must be greater than 0.");
			}

			Logger.DebugFormat("{0} started.", "Recipient Cache Cull");
			// An entry's size is its JSON length minus that of an empty RecipientCacheItem, so
			// fixed overhead is not counted. An entry of 340 characters against an empty one of 40
			// counts as 300.
			var emptyCacheItemSerializedLength = new RecipientCacheItem().SerializeToJson().Length;

			var cacheItemsOrderedByAccessTimeMostRecentFirst = recipientCacheManager.GetSortedListForCulling();
			long totalCacheSerializedLength = 0;
			foreach (var cacheItem in cacheItemsOrderedByAccessTimeMostRecentFirst)
			{
				// Expired users, groups and attributes are dropped from each entry first, so sizes
				// are measured after pruning. The entries themselves stay until the second loop.
				RemoveDeadGroups(cacheItem, timeToDieMinutes);
				RemoveDeadAttributes(cacheItem, timeToDieMinutes);
				RemoveDeadUsers(cacheItem, timeToDieMinutes);

				var cacheItemSerialized = cacheItem.SerializeToJson();
				cacheItem.SerializedSize = cacheItemSerialized.Length - emptyCacheItemSerializedLength;
				totalCacheSerializedLength += cacheItem.SerializedSize;
			}
			// A total equal to the limit counts as within it, and no entry is removed.
			if (totalCacheSerializedLength <= maxCacheSizeBytes)
			{
				Logger.InfoFormat("{0}: Current cache size ({1} bytes) is less than the maximum cache size ({2} bytes). Process exiting.",
					"Recipient Cache Cull", string.Format("{0:n0}", totalCacheSerializedLength), string.Format("{0:n0}", maxCacheSizeBytes));
				return;
			}

			Logger.InfoFormat("{0}: Current cache size is {1} bytes. Culling until it's less than the maximum configured cache size of {2} bytes.",
				"Recipient Cache Cull", string.Format("{0:n0}", totalCacheSerializedLength), string.Format("{0:n0}", maxCacheSizeBytes));
			long currentCacheSize = totalCacheSerializedLength;
			var numberOfRemovedItems = 0;
			// Removes whole entries in the order GetSortedListForCulling returned them,
			// subtracting each stored size, and stops once the running total is at or below the
			// limit. Example: total 1500, limit 1000, sizes 300 then 400 gives 1200 after the
			// first removal and 800 after the second, so two entries are removed.
			foreach (var cacheItemOldestFirst in cacheItemsOrderedByAccessTimeMostRecentFirst)
			{
				Logger.DebugFormat("Culling Recipient '{0}' size {1} bytes.", cacheItemOldestFirst.EmailAddress, cacheItemOldestFirst.SerializedSize);
				recipientCacheManager.Remove(cacheItemOldestFirst);

				currentCacheSize -= cacheItemOldestFirst.SerializedSize;
				numberOfRemovedItems++;
				if (currentCacheSize <= maxCacheSizeBytes)
				{
					break;
				}
			}
			Logger.InfoFormat("{0}: Removed {1} items from Recipient Cache. Cache size is now {2} bytes.", "Recipient Cache Cull", numberOfRemovedItems, string.Format("{0:n0}", currentCacheSize));
			Logger.DebugFormat("{0} completed.", "Recipient Cache Cull");
		}

		/// <summary>
		/// Asks the worker again whether the recipient's email address is in the group and stores
		/// the answer in IsMember. Any exception is logged and yields false with IsMember
		/// unchanged, so the caller does not extend the expiry.
		/// </summary>
		internal bool RefreshGroup(IActiveDirectoryConnection activeDirectoryConnection, RecipientCacheItem cacheItem, RecipientGroup cachedGroup)
		{
			var wasItemRefreshed = false;
			try
			{
				Logger.DebugFormat("Refreshing Group '{0}' for Recipient '{1}'", cachedGroup.GroupName, cacheItem.EmailAddress);
				cachedGroup.IsMember = activeDirectoryWorker.IsUserMemberOfGroup(activeDirectoryConnection, cacheItem.EmailAddress, cachedGroup.GroupName);
				wasItemRefreshed = true;
			}
			catch (Exception ex)
			{
				Logger.Error(string.Format("There was a problem refreshing Group '{0}' for Recipient '{1}'. => Exception {2}", cachedGroup.GroupName, cacheItem.EmailAddress, ex), ex);
			}

			return wasItemRefreshed;
		}

		/// <summary>
		/// Only a non-null value from the directory replaces the cached one and counts as
		/// refreshed. A null answer keeps the old value, or sets an empty string if there was none,
		/// and returns false. Exceptions are logged and also return false.
		/// </summary>
		internal bool RefreshAttribute(IActiveDirectoryConnection activeDirectoryConnection, RecipientCacheItem cacheItem, RecipientAttribute cachedAttribute)
		{
			var wasItemRefreshed = false;
			try
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug("Refreshing Attribute '" + cachedAttribute.AttributeName + "' for Recipient '" + cacheItem.EmailAddress + "'");
				}
				var reloadedValue = activeDirectoryWorker.GetUserAttribute(activeDirectoryConnection, cacheItem.EmailAddress, cachedAttribute.AttributeName);
				if (reloadedValue != null)
				{
					cachedAttribute.AttributeValue = reloadedValue;
					wasItemRefreshed = true;
				}
				else
				{
					if (cachedAttribute.AttributeValue == null)
					{
						cachedAttribute.AttributeValue = string.Empty;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error(string.Format("There was a problem refreshing Attribute '{0}' for Recipient '{1}'. => Exception {2}", cachedAttribute.AttributeName, cacheItem.EmailAddress, ex), ex);
			}

			return wasItemRefreshed;
		}

		/// <summary>
		/// ToList takes a snapshot, so users can be removed from the live list while looping; the
		/// two methods below use the same pattern.
		/// </summary>
		private void RemoveDeadUsers(RecipientCacheItem cacheItem, int timeToDieMinutes)
		{
			foreach (var deadUser in cacheItem.Users.ToList())
			{
				if (ItemIsDead(deadUser, timeToDieMinutes))
				{
					Logger.DebugFormat("User '{0}' for Recipient '{1}' has expired. Removing.", deadUser.UserName, cacheItem.EmailAddress);
					cacheItem.Users.Remove(deadUser);
				}
			}
		}

		private void RemoveDeadAttributes(RecipientCacheItem cacheItem, int timeToDieMinutes)
		{
			foreach (var deadAttribute in cacheItem.Attributes.ToList())
			{
				if (ItemIsDead(deadAttribute, timeToDieMinutes))
				{
					Logger.DebugFormat("Attribute '{0}' for Recipient '{1}' has expired. Removing.", deadAttribute.AttributeName, cacheItem.EmailAddress);
					cacheItem.Attributes.Remove(deadAttribute);
				}
			}
		}

		private void RemoveDeadGroups(RecipientCacheItem cacheItem, int timeToDieMinutes)
		{
			foreach (var deadGroup in cacheItem.Groups.ToList())
			{
				if (ItemIsDead(deadGroup, timeToDieMinutes))
				{
					Logger.DebugFormat("Group '{0}' for Recipient '{1}' has expired. Removing.", deadGroup.GroupName, cacheItem.EmailAddress);
					cacheItem.Groups.Remove(deadGroup);
				}
			}
		}

		/// <summary>
		/// Dead means strictly more than timeToDieMinutes since LastAccessed, measured on the local
		/// clock. With 60, an item last touched 61 minutes ago is dead, and one touched exactly 60
		/// minutes ago is not.
		/// </summary>
		private bool ItemIsDead(LastAccessedCacheItem lastAccessedCacheItem, int timeToDieMinutes)
		{
			var lastAccessedMinsFromNow = (DateTime.Now - lastAccessedCacheItem.LastAccessed).TotalMinutes;
			return (lastAccessedMinsFromNow > timeToDieMinutes);
		}

		/// <summary>
		/// True as soon as any session user name equals one of the entry's UserName values,
		/// compared culture-invariantly and ignoring case. An empty session list always gives
		/// false.
		/// </summary>
		private bool ItemInUseByLoggedInUsers(IEnumerable<string> loggedInUsers, RecipientCacheItem cacheItem)
		{
			var loggedInUserFound = false;
			foreach (var loggedInUser in loggedInUsers)
			{
				if (cacheItem.Users.Any(cacheUser => cacheUser.UserName.Equals(loggedInUser, StringComparison.InvariantCultureIgnoreCase)))
				{
					loggedInUserFound = true;
					break;
				}
			}

			if (!loggedInUserFound)
			{
				Logger.DebugFormat("Recipient '{0}' will not be refreshed because it is not in use by any logged-in users.", cacheItem.EmailAddress);
			}
			return loggedInUserFound;
		}
	}
}

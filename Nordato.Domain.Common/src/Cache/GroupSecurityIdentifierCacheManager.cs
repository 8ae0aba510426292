/*
 * Keeps group security identifiers in a persisted cache, keyed by group name. A read returns the
 * cached SID, or an empty string on a miss. A write adds the item with a 99-year absolute expiry
 * and a removal callback. With debug logging on, that callback records SIDs dropped for any reason
 * other than explicit removal.
 */
using System;
using System.Runtime.Caching;

using Nordato.Domain.Common.Network.ActiveDirectory;

using log4net;

namespace Nordato.Domain.Common.Cache
{
	public class GroupSecurityIdentifierCacheManager : IGroupSecurityIdentifierCacheManager
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(GroupSecurityIdentifierCacheManager));

		private readonly IPersistedCacheManager _persistedCacheManager;

		public GroupSecurityIdentifierCacheManager(IPersistedCacheManager persistedCacheManager)
		{
			_persistedCacheManager = persistedCacheManager ?? throw new ArgumentNullException(nameof(persistedCacheManager));
		}

		public string GetGroupSidValue(string groupName)
		{
			// Null and empty names both throw ArgumentNullException rather than returning an empty
			// string.
			if (string.IsNullOrEmpty(groupName))
			{
				throw new ArgumentNullException(nameof(groupName));
			}

			var groupSidCacheItem = _persistedCacheManager.Get<GroupSecurityIdentifierCacheItem>(groupName);

			if (groupSidCacheItem != null)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug($"Found security identifier for group '{groupName}'");
				}
				return groupSidCacheItem.GroupSid;
			}
			
			return string.Empty;
		}

		public void StoreGroupSidValue(string groupName, string sidValue)
		{
			var groupSidCacheItem = _persistedCacheManager.Get<GroupSecurityIdentifierCacheItem>(groupName)
				?? new GroupSecurityIdentifierCacheItem { GroupSid = sidValue };

			// A 99-year lifetime means the entry stays unless it is removed or evicted by the
			// cache.
			var expiryTime = DateTime.Now.AddYears(99);

			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("Caching group '" + groupName + "', security identifier '" + sidValue + "'.");
			}

			var cacheItemPolicy = new CacheItemPolicy
			{
				Priority = CacheItemPriority.Default,
				AbsoluteExpiration = expiryTime,
				RemovedCallback = RemovedCallback,
			};
			_persistedCacheManager.Add(groupName, groupSidCacheItem, cacheItemPolicy);
		}

		private void RemovedCallback(CacheEntryRemovedArguments arguments)
		{
			// Explicit removals are not logged. A SID is logged only when the removed value is a
			// PersistableCacheItem wrapping a GroupSecurityIdentifierCacheItem.
			if (Logger.IsDebugEnabled && arguments.RemovedReason != CacheEntryRemovedReason.Removed)
			{
				if (arguments.CacheItem.Value is PersistableCacheItem persistableCacheItem)
				{
					if (persistableCacheItem.CacheValue is GroupSecurityIdentifierCacheItem groupSidCacheItem)
					{
						Logger.Debug($"Group SID '{groupSidCacheItem.GroupSid}' has been removed from Cache. Reason: {arguments.RemovedReason}.");
					}
				}
			}
		}
	}
}

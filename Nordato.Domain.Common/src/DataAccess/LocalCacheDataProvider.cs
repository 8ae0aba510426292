/*
 * Keeps a set of persisted cache entries in a package file through INordatoPackageDataProvider,
 * under the entity name held in CacheItem. Every add, update and remove call reads all stored
 * entries into a dictionary keyed by cache type and key, changes that dictionary, then writes the
 * full list back with SaveEntities, so each call is a complete read-modify-write of the store.
 * Empty input returns before anything is read or written. The read methods return stored entries
 * or type-and-key summaries. Every public method logs any exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Nordato.Domain.Common.Cache.PersistentCache;

namespace Nordato.Domain.Common.DataAccess
{
	/// <summary>
	/// This class sets up an access mechanism for the local persistent cache.
	/// Data is serialized to/from a Package Manager file.
	/// </summary>
	public class LocalCacheDataProvider : IDisposable
	{
		/// <summary>
		/// Created in the constructor and disposed only through Dispose, so this class owns its
		/// lifetime.
		/// </summary>
		private readonly INordatoPackageDataProvider nordatoPackageDataProvider;
		private readonly ILog logger = LogManager.GetLogger(typeof(LocalCacheDataProvider));
		/// <summary>
		/// Every GetEntities and SaveEntities call passes this same name, so reads and writes
		/// address the same set of entries.
		/// </summary>
		private const string CacheItem = "CacheItem";
		private bool disposed;

		/// <summary>Initializes a new instance of the <see cref="LocalCacheDataProvider"/> class.</summary>
		public LocalCacheDataProvider()
		{
			// The file name and both flags are passed to the package provider unchanged.
			nordatoPackageDataProvider = new NordatoPackageDataProvider("NORDATO.Cache.tcpg", false, true);
		}

		/// <summary>Adds the cache items.</summary>
		/// <param name="persistentCacheItems">The persistent cache items.</param>
		public void AddCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
		{
			try
			{
				// Any enumerates the sequence once here and the loop below enumerates it again, so
				// a lazy sequence is evaluated twice.
				if (!persistentCacheItems.Any())
				{
					return;
				}
				var cachedItems = GetCachedItems();
				foreach (var persistentCacheItem in persistentCacheItems)
				{
					var persistedDataObject = new PersistedDataObject(persistentCacheItem.CacheType, persistentCacheItem.Key, persistentCacheItem.Item, persistentCacheItem.LastAccessedDateTime, persistentCacheItem.AbsoluteExpiryDateTime);
					// Dictionary.Add throws if an entry with the same type and key already exists
					// in the store or earlier in this batch; the batch then stops before
					// SaveEntities, so nothing is written.
					cachedItems.Add(CreateCacheKey(persistedDataObject), persistedDataObject);
				}
				// The full list is saved, not just the new entries, because SaveEntities receives
				// the whole set each time.
				nordatoPackageDataProvider.SaveEntities(cachedItems.Values.ToList(), CacheItem);
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.AddCacheItems", ex);
				// A bare throw rethrows the original exception and keeps its stack trace after
				// logging.
				throw;
			}
		}

		/// <summary>Updates the cache items.</summary>
		/// <param name="persistentCacheItems">The persistent cache items.</param>
		public void UpdateCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
		{
			try
			{
				if (!persistentCacheItems.Any())
				{
					return;
				}
				var cachedItems = GetCachedItems();
				foreach (var persistentCacheItem in persistentCacheItems)
				{
					PersistedDataObject persistedDataObject;
					// Only entries already in the store are changed; a missing one is logged at
					// debug level and skipped, and the save below still runs even when nothing
					// matched.
					if (cachedItems.TryGetValue(CreateCacheKey(persistentCacheItem.CacheType, persistentCacheItem.Key), out persistedDataObject))
					{
						// This object is the one held in the dictionary, so the change reaches the
						// list saved below.
						persistedDataObject.Item = persistentCacheItem.Item;
						persistedDataObject.AbsoluteExpiryDateTime = persistentCacheItem.AbsoluteExpiryDateTime;
						persistedDataObject.LastAccessedDateTime = persistentCacheItem.LastAccessedDateTime;
					}
					else
					{
						logger.DebugFormat("UpdateCacheItems: Couldn't find CacheItem with CacheType = '{0}', Key = '{1}'.", persistentCacheItem.CacheType, persistentCacheItem.Key);
					}
				}
				nordatoPackageDataProvider.SaveEntities(cachedItems.Values.ToList(), CacheItem);
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.UpdateCacheItems", ex);
				throw;
			}
		}

		/// <summary>Removes the cache items.</summary>
		/// <param name="persistentCacheItems">The persistent cache items.</param>
		public void RemoveCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
		{
			try
			{
				if (!persistentCacheItems.Any())
				{
					return;
				}
				var cachedItems = GetCachedItems();
				foreach (var persistentCacheItem in persistentCacheItems)
				{
					var cacheKey = CreateCacheKey(persistentCacheItem.CacheType, persistentCacheItem.Key);
					PersistedDataObject persistedDataObject;
					if (cachedItems.TryGetValue(cacheKey, out persistedDataObject))
					{
						// Removing the composite key drops the entry from the list that is saved
						// afterwards.
						cachedItems.Remove(cacheKey);
					}
					else
					{
						logger.DebugFormat("RemoveCacheItems: Couldn't find CacheItem with CacheType = '{0}', Key = '{1}'.", persistentCacheItem.CacheType, persistentCacheItem.Key);
					}
				}
				nordatoPackageDataProvider.SaveEntities(cachedItems.Values.ToList(), CacheItem);
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.RemoveCacheItems", ex);
				throw;
			}
		}

		/// <summary>Removes a cache item.</summary>
		/// <param name="cacheType">Type of the cache.</param>
		/// <param name="key">The key (optional).</param>
		public void RemoveCacheItem(string cacheType, string key = null)
		{
			try
			{
				var cachedItems = GetCachedItems();
				var persistentCacheItems = new List<PersistedDataObject>();
				foreach (var kvp in cachedItems)
				{
					// A null or empty key matches every key, so RemoveCacheItem("Users") removes
					// all entries whose cache type is "Users", while RemoveCacheItem("Users",
					// "42") removes at most one.
					if (string.IsNullOrEmpty(key) || kvp.Value.Key == key)
					{
						if (kvp.Value.CacheType == cacheType)
						{
							persistentCacheItems.Add(kvp.Value);
						}
					}
				}
				// Unlike RemoveCacheItems, nothing is saved when no entry matched.
				if (!persistentCacheItems.Any())
				{
					logger.DebugFormat("RemoveCacheItem: Couldn't find CacheItem with CacheType = '{0}', Key = '{1}'.", cacheType, key);
				}
				else
				{
					// Matches are collected first and removed afterwards because changing a
					// Dictionary while enumerating it throws InvalidOperationException.
					foreach (var persistentCacheItem in persistentCacheItems)
					{
						cachedItems.Remove(CreateCacheKey(persistentCacheItem));
					}
					nordatoPackageDataProvider.SaveEntities(cachedItems.Values.ToList(), CacheItem);
				}
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.RemoveCacheItem", ex);
				throw;
			}
		}

		/// <summary>Gets a cache item.</summary>
		/// <param name="cacheType">Type of the cache.</param>
		/// <param name="key">The key.</param>
		public IPersistentCacheItem GetCacheItem(string cacheType, string key)
		{
			try
			{
				var cachedItems = GetCachedItems();

				PersistedDataObject persistedDataObject;
				// On a miss TryGetValue sets the out value to null, so the method returns null for
				// an unknown type and key.
				cachedItems.TryGetValue(CreateCacheKey(cacheType, key), out persistedDataObject);
				return persistedDataObject;
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.GetCacheItem", ex);
				throw;
			}
		}

		/// <summary>Gets all cache items.</summary>
		public List<IPersistentCacheItem> GetAllCacheItems()
		{
			try
			{
				// Reads the stored entries directly without building the keyed dictionary, so this
				// path does not go through the Add at GetCachedItems.
				return nordatoPackageDataProvider.GetEntities<PersistedDataObject>(CacheItem).ToList<IPersistentCacheItem>();
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.GetAllCacheItems", ex);
				throw;
			}
		}

		/// <summary>Gets all cache item summaries.</summary>
		public List<IPersistentCacheItemSummary> GetAllCacheItemSummaries()
		{
			try
			{
				var persistentCacheItemSummaries = new List<IPersistentCacheItemSummary>();
				var cachedItems = nordatoPackageDataProvider.GetEntities<PersistedDataObject>(CacheItem);
				foreach (var cachedItem in cachedItems)
				{
					// A summary carries only the cache type and key, not the cached item or its
					// dates.
					var persistentCacheItemSummary = new PersistedDataObjectSummary(cachedItem.CacheType, cachedItem.Key);
					persistentCacheItemSummaries.Add(persistentCacheItemSummary);
				}
				return persistentCacheItemSummaries;
			}
			catch (Exception ex)
			{
				logger.Error("Error in LocalCacheDataProvider.GetAllCacheItemSummaries", ex);
				throw;
			}
		}

		/// <summary>Gets the cached items.</summary>
		private Dictionary<string, PersistedDataObject> GetCachedItems()
		{
			// Builds the working copy used by the add, update, remove and get methods, indexed by
			// CreateCacheKey; a repeated composite key makes Add throw, which fails the calling
			// method.
			var persistedDataObjects = new Dictionary<string, PersistedDataObject>();
			var cachedItems = nordatoPackageDataProvider.GetEntities<PersistedDataObject>(CacheItem);
			foreach (var cachedItem in cachedItems)
			{
				persistedDataObjects.Add(CreateCacheKey(cachedItem), cachedItem);
			}
			return persistedDataObjects;
		}

		private static string CreateCacheKey(PersistedDataObject persistedDataObject)
		{
			return CreateCacheKey(persistedDataObject.CacheType, persistedDataObject.Key);
		}

		private static string CreateCacheKey(string cacheType, string key)
		{
			// Joins the two parts with "@", for example type "Users" and key "42" give "Users@42";
			// a null key contributes nothing, giving "Users@".
			return cacheType + "@" + key;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The provider is disposed at most once and only when disposing is true; the flag is
			// set in either case.
			if (!disposed && disposing)
			{
				nordatoPackageDataProvider.Dispose();
			}
			disposed = true;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

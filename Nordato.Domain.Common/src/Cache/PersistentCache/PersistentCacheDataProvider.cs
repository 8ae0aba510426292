using System.Collections.Generic;
using System.Linq;
using log4net;
using Unity;
using Nordato.Domain.Common.DataAccess;

namespace Nordato.Domain.Common.Cache.PersistentCache
{
    /// <summary>
    /// Provides access to the local cache data provider functionality.
    /// </summary>
    public class PersistentCacheDataProvider : IPeristentCacheDataProvider
    {
        /// <summary>
        /// Saves the cache item to the database.
        /// </summary>
        /// <param name="persistentCacheItem">The cache item to save.</param>
        public void AddCacheItem(IPersistentCacheItem persistentCacheItem)
        {
            // Single-item calls wrap the item in a one-element list and reuse the batch path.
            this.AddCacheItems(new List<IPersistentCacheItem> { persistentCacheItem });
        }

        /// <summary>
        /// Saves the list of cache items to the database.
        /// </summary>
        /// <param name="persistentCacheItems">The list of cache items to save.</param>
        public void AddCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                localCacheDataProvider.AddCacheItems(persistentCacheItems);
            }
        }

        /// <summary>
        /// Updates the cache item in the database.
        /// </summary>
        /// <param name="persistentCacheItem">The cache item to update.</param>
        public void UpdateCacheItem(IPersistentCacheItem persistentCacheItem)
        {
            this.UpdateCacheItems(new List<IPersistentCacheItem> { persistentCacheItem });
        }

        /// <summary>
        /// Updates the list of cache items in the database.
        /// </summary>
        /// <param name="persistentCacheItems">The list of cache items to update.</param>
        public void UpdateCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                localCacheDataProvider.UpdateCacheItems(persistentCacheItems);
            }
        }

        /// <summary>
        /// Removes the cache item from the database.
        /// </summary>
        /// <param name="cacheItemToRemove">The cache item to remove.</param>
        public void RemoveCacheItem(IPersistentCacheItem cacheItemToRemove)
        {
            this.RemoveCacheItems(new List<IPersistentCacheItem>() { cacheItemToRemove });
        }

        /// <summary>
        /// Removes the list of cache items from the database.
        /// </summary>
        /// <param name="persistentCacheItems">The list of cachen items to remove.</param>
        public void RemoveCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems)
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                localCacheDataProvider.RemoveCacheItems(persistentCacheItems);
            }
        }

        /// <summary>
        /// Removes the item from the database, by cache type and key.
        /// </summary>
        /// <param name="cacheType">The cache type of the cache item to remove.</param>
        /// <param name="key">The cache key of the cache item to remove.</param>
        public void RemoveCacheItem(string cacheType, string key = null)
        {
            // The key defaults to null; what a null key removes is left to LocalCacheDataProvider.
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                localCacheDataProvider.RemoveCacheItem(cacheType, key);
            }
        }

        /// <summary>
        /// Gets a single persisted cache item from the database, by cache type and key.
        /// </summary>
        /// <param name="cacheType">The cache type of the cache item to retrieve.</param>
        /// <param name="key">The cache key of the cache item to retrieve.</param>
        /// <returns>The requested cache item.</returns>
        public IPersistentCacheItem GetCacheItem(string cacheType, string key)
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                // Returning inside the using still disposes the provider after the result is
                // taken.
                return localCacheDataProvider.GetCacheItem(cacheType, key);
            }
        }

        /// <summary>
        /// Gets all cache items from the database.
        /// </summary>
        /// <returns>A list of all cache items in the database.</returns>
        public List<IPersistentCacheItem> GetAllCacheItems()
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                return localCacheDataProvider.GetAllCacheItems();
            }
        }

        /// <summary>
        /// Gets all the cache item summaries currently persisted in the database.
        /// </summary>
        /// <returns>List of all the persisted cache item summaries.</returns>
        public List<IPersistentCacheItemSummary> GetAllCacheItemSummaries()
        {
            using (LocalCacheDataProvider localCacheDataProvider = new LocalCacheDataProvider())
            {
                return localCacheDataProvider.GetAllCacheItemSummaries();
            }
        }
    }
}

/*
 * Keeps IPersistableCacheItem values in an in-memory cache under keys of the form prefix:type
 * name:lower-cased key, each wrapped in a PersistableCacheItem, and mirrors them to a persistence
 * store. Adds, successful reads and removal callbacks record changes in a static pending list that
 * all instances share. PersistCache drains that list, serializes each value and sorts it into add,
 * update or remove batches by checking the keys already in the store. LoadCache reads every stored
 * row back into memory, queues expired rows for removal and deletes rows that cannot be loaded.
 * While a load runs, other calls wait up to about five seconds, and PersistCache returns without
 * writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using log4net;
using Newtonsoft.Json;
using Nordato.Common;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Cache.PersistentCache;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Helpers;

namespace Nordato.Domain.Common.Cache
{
    public class PersistedCacheManager : IPersistedCacheManager
    {
        private readonly ICacheManager cacheManager;
        /// <summary>
        /// Changes waiting for the next PersistCache; GetPendingItem finds entries by cache key,
        /// and callers reuse an existing entry rather than add a second one.
        /// </summary>
        private static ThreadSafeList<PendingCacheItem> pendingChanges;

        /// <summary>
        /// Makes the check and set of SaveInProgress atomic between PersistCache callers, and
        /// guards the copy and clear of the pending list.
        /// </summary>
        private static readonly object SyncRoot = new object();

        private const string PersistedCachePrefix = "PersistedCache";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PersistedCacheManager));
        /// <summary>
        /// Separate logger used only for timing PersistCache and LoadCache.
        /// </summary>
        private readonly ILog tempLogger = LogManager.GetLogger("Temp.PersistedCacheManager");

        public PersistedCacheManager(ICacheManager cacheManager)
        {
            this.cacheManager = cacheManager;
            // The pending list is static and shared by all instances; it is created only once so
            // changes still queued are kept.
            Interlocked.CompareExchange(ref pendingChanges, new ThreadSafeList<PendingCacheItem>(), null);
        }

        /// <summary>
        /// True for the whole run of LoadCache; DeferCacheAccessUntilLoadComplete and PersistCache
        /// check it.
        /// </summary>
        public bool LoadInProgress { get; private set; }
        public ThreadSafeList<PendingCacheItem> PendingChanges { get { return pendingChanges; } }
        private bool SaveInProgress { get; set; }

        /// <summary>
        /// The type part of the key comes from typeof(T).Name, so T must be the runtime class the
        /// item was added as. For example, an item of class Foo added as "Bob" is stored as
        /// "PersistedCache:Foo:bob", and Get&lt;Foo&gt;("BOB") finds it.
        /// </summary>
        public T Get<T>(string key) where T : class, IPersistableCacheItem
        {
            DeferCacheAccessUntilLoadComplete();

            T item = default(T);

            var cacheKey = CreateCacheKey(key, typeof(T).Name);
            PersistableCacheItem cachedValue = null;
            var cacheContent = cacheManager.GetCachedItem(cacheKey);
            if (cacheContent != null)
            {
                cachedValue = cacheContent as PersistableCacheItem;
            }

            if (cachedValue != null)
            {
                // A read counts as a change so that the new LastAccessed time is written at the
                // next persist; an existing pending entry, even a Remove, is switched to
                // AddOrUpdate.
                var pendingItem = GetPendingItem(cacheKey);

                if (pendingItem != null)
                {
                    pendingItem.PendingOperation = PersistenceOperation.AddOrUpdate;
                }
                else
                {
                    AddToPending(cachedValue, PersistenceOperation.AddOrUpdate);
                }

                cachedValue.LastAccessed = DateTime.Now;
                // Gives null if the stored value is not a T.
                item = cachedValue.CacheValue as T;
            }

            return item;
        }

        /// <summary>
        /// The entry expires absolutely at now plus timeToDieInMinutes, and its policy carries the
        /// removal callback.
        /// </summary>
        public void Add(string key, IPersistableCacheItem cacheItem, int timeToDieInMinutes)
        {
            DeferCacheAccessUntilLoadComplete();

            var cacheKey = CreateCacheKey(key, cacheItem);
            var policy = CreateCacheItemPolicy(timeToDieInMinutes);

            AddItem(key, cacheItem, policy, cacheKey);
        }

        /// <summary>
        /// The caller's policy is used as given, so the persisted expiry is its AbsoluteExpiration,
        /// and a removal is queued only if the caller set CacheEntryRemoved as its callback.
        /// </summary>
        public void Add(string key, IPersistableCacheItem cacheItem, CacheItemPolicy policy)
        {
            DeferCacheAccessUntilLoadComplete();

            var cacheKey = CreateCacheKey(key, cacheItem);

            AddItem(key, cacheItem, policy, cacheKey);
        }

        /// <summary>
        /// Only removes the in-memory entry; a pending Remove is recorded only if the entry's
        /// policy calls CacheEntryRemoved.
        /// </summary>
        public void Remove<T>(string key) where T : IPersistableCacheItem
        {
            DeferCacheAccessUntilLoadComplete();
            var cacheKey = CreateCacheKey(key, typeof(T).Name);
            cacheManager.RemoveCachedItem(cacheKey);
        }

        /// <summary>
        /// LastAccessed starts at now; the full cache key is rebuilt from the key and the item's
        /// runtime type name.
        /// </summary>
        public PersistableCacheItem CreateCacheItem(string key, IPersistableCacheItem cacheItem, DateTime absoluteExpiration)
        {
            return new PersistableCacheItem(CreateCacheKey(key,cacheItem), cacheItem,DateTime.Now,absoluteExpiration);
        }

        /// <summary>
        /// Clears the prefixed in-memory entries and every queued change; rows already in the
        /// persistence store are left as they are.
        /// </summary>
        public void Clear()
        {
            cacheManager.ClearKeysThatStartWith(PersistedCachePrefix);
            PendingChanges.Clear();
        }

        public void PersistCache()
        {
            lock (SyncRoot)
            {
                // Skips this run entirely while loading or while another save runs; the changes
                // stay queued for a later call.
                if (LoadInProgress || SaveInProgress)
                {
                    return;
                }
                SaveInProgress = true;
            }

            try
            {
                var stopWatch = tempLogger.StartTimer("PersistCache");
                Logger.Info("Persisting Cache.");
                // Drains the pending list, so anything added from here on waits for the next run.
                var itemsToBePersisted = TakePossessionOfPendingChanges();

                var adds = new List<PersistentCache.PersistedDataObject>();
                var updates = new List<PersistentCache.PersistedDataObject>();
                var removes = new List<PersistentCache.PersistedDataObject>();

                var persistenceProvider = new PersistentCacheDataProvider();
                // Read once per run; each pending item is matched by full type name and cache key.
                var currentPersistedKeys = persistenceProvider.GetAllCacheItemSummaries();
                foreach (var pendingCacheItem in itemsToBePersisted)
                {
                    try
                    {
                        // A value that fails to serialize is logged and dropped; since the list
                        // was drained, it is not queued again.
                        var rawItem = SimpleSerializer.Serialize(pendingCacheItem.PersistableCacheItem.CacheValue.GetType(), pendingCacheItem.PersistableCacheItem.CacheValue);
                        var persistenceItem = new PersistentCache.PersistedDataObject(pendingCacheItem.PersistableCacheItem.CacheValue.GetType().FullName, pendingCacheItem.PersistableCacheItem.CacheKey, rawItem, pendingCacheItem.PersistableCacheItem.LastAccessed, pendingCacheItem.PersistableCacheItem.AbsoluteExpiry);

                        // In the store with AddOrUpdate means update, and in the store with Remove
                        // means delete. Not in the store with AddOrUpdate means add. Not in the
                        // store with Remove is ignored, because there is nothing to delete.
                        if (currentPersistedKeys.FirstOrDefault(i => i.CacheType == persistenceItem.CacheType && i.Key == persistenceItem.Key) != null)
                        {
                            if (pendingCacheItem.PendingOperation == PersistenceOperation.AddOrUpdate)
                            {
                                updates.Add(persistenceItem);
                            }
                            else if (pendingCacheItem.PendingOperation == PersistenceOperation.Remove)
                            {
                                removes.Add(persistenceItem);
                            }
                        }
                        else if (pendingCacheItem.PendingOperation == PersistenceOperation.AddOrUpdate)
                        {
                            adds.Add(persistenceItem);
                        }
                    }
                    //this can fail if the item stored in cache is null or otherwise not serializable (bad implementation, yo!)
                    catch (Exception ex)
                    {
                        var msg = "An error occured attempting to prepare the cache for persistence. Cache Key " + pendingCacheItem.PersistableCacheItem.CacheKey;
                        Logger.Error(msg, ex);
                    }
                }
                tempLogger.LapTimeBefore("PersistCache","PersistBatches",stopWatch);
               PersistBatches(persistenceProvider, adds, updates, removes);
               tempLogger.LapTime("PersistCache", "After PersistBatches", stopWatch);
                Logger.Info("Persisting Cache Complete.");
                tempLogger.StopTimer("PersistCache",stopWatch);
            }
            catch (Exception ex)
            {
                Logger.Error("An exception occured in PersistCache.", ex);
            }
            finally
            {
                // Reset in finally so that a failed run does not block later saves.
                SaveInProgress = false;
            }
        }

        public string GetTheKeyType(string key)
        {
            // For "PersistedCache:Foo:bob" the split gives "PersistedCache", "Foo" and "bob", so
            // this returns "Foo"; a key without a colon is returned whole.
            return key.Contains(':') ? key.Split(':')[1] : key;
        }

        public string GetOriginalKey(string key)
        {
            // Same split as above, taking the third part, so "PersistedCache:Foo:bob" gives "bob",
            // the key as it was lower-cased.
            return key.Contains(':') ? key.Split(':')[2] : key;
        }

        /// <summary>
        /// Does not wait for a running load; it returns the in-memory values whose type part equals
        /// T's name, keyed by their lower-cased original keys.
        /// </summary>
        public Dictionary<string, T> GetKeyValuePairs<T>() where T : class, IPersistableCacheItem
        {
            
            var cachedItems = cacheManager.GetKeyValuePairs();
            
            var persistableCachedItems = new Dictionary<string, T>();
            if (cachedItems != null)
            {
                foreach (var cachedItem in cachedItems)
                {
                    if (GetTheKeyType(cachedItem.Key) == typeof(T).Name)
                    {
                        var cacheItem = cachedItem.Value as PersistableCacheItem;
                        if (cacheItem != null)
                        {
                            // A value that is not a T is added with a null value.
                            persistableCachedItems.Add(GetOriginalKey(cachedItem.Key), cacheItem.CacheValue as T);
                        }
                    }
                }
            }
            return persistableCachedItems;
        }

        #region All methods and logic involving table deserialization

        /// <summary>
        /// Not guarded by SyncRoot; LoadInProgress makes other calls wait and makes PersistCache
        /// skip while rows are read back.
        /// </summary>
        public void LoadCache()
        {
            var stopWatch = tempLogger.StartTimer("LoadCache");

            try
            {
                LoadInProgress = true;
                Logger.Info("Loading Persisted Cache.");

                // Caches type names already resolved during this load so that repeated names are
                // not looked up again.
                var typeDict = new Dictionary<string, Type>();
                // Rows that throw while loading are collected here and deleted from the store
                // after the loop.
                var badBoys = new List<PersistentCache.PersistenceDeserializationError>();

                var persistenceProvider = new PersistentCacheDataProvider();
                var persistentCacheItems = persistenceProvider.GetAllCacheItems();
                tempLogger.LapTime("LoadCache", "After GetAllCacheItems", stopWatch);
                int loaded=0;
                int expired = 0;
                foreach (var persistentCacheItem in persistentCacheItems)
                {
                    try
                    {

                        var cacheType = GetCacheItemType(typeDict, persistentCacheItem);

                        var cacheItem = SimpleSerializer.Deserialize(cacheType, persistentCacheItem.Item) as IPersistableCacheItem;

                        var expiration = persistentCacheItem.AbsoluteExpiryDateTime;
                        var theKey = persistentCacheItem.Key;
                        // The stored key already is the full cache key, so it is used as is.
                        var persistableCacheItem = new PersistableCacheItem(theKey, cacheItem, persistentCacheItem.LastAccessedDateTime, persistentCacheItem.AbsoluteExpiryDateTime);

                        // Expired rows are kept out of memory and queued as Remove, so the next
                        // PersistCache deletes them from the store.
                        if (expiration < DateTime.Now)
                        {
                            AddToPending(persistableCacheItem, PersistenceOperation.Remove);
                            expired++;
                        }
                        else
                        {
                            // Restores the stored absolute expiry and attaches the removal
                            // callback, so later evictions are queued as removals.
                            var policy = CreateCacheItemPolicy(expiration);
                            cacheManager.AddCacheItemWithPolicy(persistentCacheItem.Key, persistableCacheItem, policy, replaceIfExists: true);
                            loaded++;
                        }
                    }
                    //this can fail if the item stored in cache is null or otherwise not serializable (bad implementation, yo!)
                    catch (Exception ex)
                    {
                        badBoys.Add(new PersistentCache.PersistenceDeserializationError { PersistentCacheItem = persistentCacheItem, Exception = ex });
                    }
                }

                DealWithBadBoys(persistenceProvider, badBoys);
                Logger.InfoFormat("Loading Persisted Cache Complete. ({0} items were loaded; {1} items were expired.)",loaded,expired);
            }
            catch (Exception ex)
            {
                Logger.Error("An exception occured in LoadCache.", ex);
            }
            finally
            {
                // Cleared in finally so that a failed load does not leave other calls waiting.
                LoadInProgress = false;
            }
            tempLogger.StopTimer("LoadCache",stopWatch);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Polls every 20 ms, at most 250 times, so 250 × 20 ms gives a wait of about 5 seconds
        /// before the flag is forced off.
        /// </summary>
        internal void DeferCacheAccessUntilLoadComplete()
        {
            if (LoadInProgress)
            {
                var blockingCount = 0;
                //block until load is complete or no more than ~ 5 seconds
                while (LoadInProgress && blockingCount < 250)
                {
                    Thread.Sleep(20);
                    blockingCount++;
                }

                if (LoadInProgress)
                {
                    //Force the load operation to stop - we have been in a load operation for about 5 seconds. This shoud not happen.
                    LoadInProgress = false;
                    Logger.WarnFormat("The Persisted Cache was accessed during the Load operation. Blocking for {0}ms was not enough time to complete the Load. Blocking removed to allow cache access.", blockingCount * 20);
                }
                else
                {
                    Logger.WarnFormat("The Persisted Cache was accessed during the Load operation. Blocking for {0}ms allowed the Load to complete.",blockingCount *20);
                }
            }
        }

        /// <summary>
        /// For example, ("Bob", "Foo") gives "PersistedCache:Foo:bob".
        /// </summary>
        internal string CreateCacheKey(string key, string typeName)
        {
            //make sure all cache keys lower cased and culture invariant to be consistent.
            return PersistedCachePrefix + ":" + typeName + ":" + key.ToLowerInvariant();
        }

        internal string CreateCacheKey(string key, IPersistableCacheItem cacheItem)
        {
            return CreateCacheKey(key, cacheItem.GetType().Name);
        }

        /// <summary>
        /// Does not check for an existing entry; callers other than LoadCache look one up first
        /// with GetPendingItem.
        /// </summary>
        internal void AddToPending(PersistableCacheItem persistableCacheItem, PersistenceOperation persistenceOperation)
        {
            var pendingCacheItem = new PendingCacheItem { PersistableCacheItem = persistableCacheItem, PendingOperation = persistenceOperation };

            pendingChanges.Add(pendingCacheItem);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes adds, then updates, then removes. The first exception stops the remaining batches
        /// and is only logged, and the items are not queued again because the list was already
        /// drained.
        /// </summary>
        private void PersistBatches(PersistentCache.PersistentCacheDataProvider persistenceProvider, IList<PersistentCache.PersistedDataObject> adds, IList<PersistentCache.PersistedDataObject> updates, IList<PersistentCache.PersistedDataObject> removes)
        {
            try
            {
                persistenceProvider.AddCacheItems(adds);
                persistenceProvider.UpdateCacheItems(updates);
                persistenceProvider.RemoveCacheItems(removes);


                Logger.InfoFormat("{0} Cache Items persisted. ({1} New; {2} Modified; {3} Removed)", adds.Count + updates.Count + removes.Count, adds.Count, updates.Count, removes.Count);
            }
            catch (Exception ex)
            {
                Logger.Error("An error occured attempting to persist the cache.", ex);
            }
        }

        private void AddItem(string key, IPersistableCacheItem cacheItem, CacheItemPolicy policy, string cacheKey)
        {
            var persistableCacheItem = CreateCacheItem(key, cacheItem, policy.AbsoluteExpiration.DateTime);
            // The in-memory entry is written before the pending list is updated, so the pending
            // entry ends as AddOrUpdate holding this new item even if replacing the old entry
            // queued a Remove through its callback.
            cacheManager.AddCacheItemWithPolicy(cacheKey, persistableCacheItem, policy, replaceIfExists: true);

            // If there is an existing item waiting to be persisted, replace it with the item that has been updated.
            var existingPendingChangesItem = GetPendingItem(cacheKey);

            if (existingPendingChangesItem != null)
            {
                existingPendingChangesItem.PendingOperation = PersistenceOperation.AddOrUpdate;
                existingPendingChangesItem.PersistableCacheItem = persistableCacheItem;
            }
            else
            {
                AddToPending(persistableCacheItem, PersistenceOperation.AddOrUpdate);
            }
        }

        /// <summary>
        /// Returns null when no loaded assembly has the type; only found types are stored in
        /// typeDict, so a missing name is looked up again each time.
        /// </summary>
        private Type GetCacheItemType(Dictionary<string, Type> typeDict, PersistentCache.IPersistentCacheItem item)
        {
            Type cacheType;
                    if (typeDict.ContainsKey(item.CacheType))
                    {
                        cacheType = typeDict[item.CacheType];
                    }
                    else
                    {
                        // The store holds the full name without the assembly, so a type from another
                        // assembly is looked up in the loaded assemblies.
                        cacheType = Type.GetType(item.CacheType) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(item.CacheType)).FirstOrDefault(t => t != null);
                        if (cacheType!=null)
                        {
                            typeDict.Add(item.CacheType, cacheType);
                        }
                    }
            return cacheType;
        }

        /// <summary>
        /// Copies and clears under one lock so that the copy and the clear are one step for other
        /// callers that use SyncRoot.
        /// </summary>
        private IEnumerable<PendingCacheItem> TakePossessionOfPendingChanges()
        {
            lock (SyncRoot)
            {
                var itemsToBePersisted = PendingChanges.ToList();
                PendingChanges.Clear();
                return itemsToBePersisted;
            }
        }

        /// <summary>
        /// Logs each failed row with its type, key and stored contents, then deletes it; a failed
        /// delete is logged and the loop goes on.
        /// </summary>
        private void DealWithBadBoys(PersistentCache.PersistentCacheDataProvider persistenceProvider, IEnumerable<PersistentCache.PersistenceDeserializationError> badBoys)
        {
            foreach (var badBoy in badBoys)
            {
                var msg = "An error occured while trying to load a cache item. It will be removed from the persistence store. Item type:" + badBoy.PersistentCacheItem.CacheType + "; Item Key:" + badBoy.PersistentCacheItem.Key + "; Item Contents:" + badBoy.PersistentCacheItem.Item + ".";
                Logger.Error(msg, badBoy.Exception);
                try
                {
                    persistenceProvider.RemoveCacheItem(badBoy.PersistentCacheItem);
                }
                catch (Exception ex)
                {
                    var msg2 = "An error occured while trying to remove an invalid cache item from the persistence store. Item type:" + badBoy.PersistentCacheItem.CacheType + "; Item Key:" + badBoy.PersistentCacheItem.Key + "; Item Contents:" + badBoy.PersistentCacheItem.Item + ".";
                    Logger.Error(msg2, ex);
                }
            }
        }

        /// <summary>
        /// For example, 30 minutes gives an absolute expiry of now plus 30 minutes.
        /// </summary>
        private CacheItemPolicy CreateCacheItemPolicy(int timeToDieInMinutes)
        {
            var absoluteExpiry = DateTime.Now.AddMinutes(timeToDieInMinutes);

            return CreateCacheItemPolicy(absoluteExpiry);
        }

        /// <summary>
        /// Every policy built here uses CacheEntryRemoved, so any removal of such an entry is
        /// queued for the persistence store.
        /// </summary>
        private CacheItemPolicy CreateCacheItemPolicy(DateTime absoluteExpiry)
        {
            return new CacheItemPolicy
            {
                Priority = CacheItemPriority.Default,
                AbsoluteExpiration = absoluteExpiry,
                RemovedCallback = CacheEntryRemoved,

            };
        }

        /// <summary>
        /// Linear scan that returns the first entry with the same full cache key, or null.
        /// </summary>
        private PendingCacheItem GetPendingItem(string cacheKey)
        {
            return pendingChanges.FirstOrDefault(p => p.PersistableCacheItem.CacheKey == cacheKey);
        }

        #endregion



        #region ICacheManager.CacheEntryRemoved event handler - maintains synchronization between caches

        /// <summary>
        /// Runs for any removal reason logged here, such as expiry, eviction or an explicit remove.
        /// It reuses a pending entry by switching it to Remove, or queues a new Remove.
        /// </summary>
        private void CacheEntryRemoved(CacheEntryRemovedArguments cacheEntryRemovedArguments)
        {
            var persistableItem = cacheEntryRemovedArguments.CacheItem.Value as PersistableCacheItem;
            if (persistableItem != null)
            {
                Logger.DebugFormat("Removing cache item {0}. Reason: {1}", persistableItem.CacheKey, cacheEntryRemovedArguments.RemovedReason);
                // The in-memory key of the entry equals the CacheKey held in its
                // PersistableCacheItem, so it matches the keys in the pending list.
                var pendingItem = GetPendingItem(cacheEntryRemovedArguments.CacheItem.Key);

                if (pendingItem != null)
                {
                    pendingItem.PendingOperation = PersistenceOperation.Remove;
                }
                else
                {
                    AddToPending(persistableItem, PersistenceOperation.Remove);
                }
            }
        }

        #endregion

    }
}

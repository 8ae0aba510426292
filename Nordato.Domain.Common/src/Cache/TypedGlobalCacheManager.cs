using Nordato.Common.Cache;

namespace Nordato.Domain.Common.Cache
{
    /// <summary>
    /// important we do not change the cache key - as making changes to a 
    /// DLL in SSRS is not so easy to achieve
    /// </summary>
    public class TypedGlobalCacheManager<T> where T : class
    {
        /// <summary>
        /// Together with the type name this gives keys such as "Global_Settings" for a type named
        /// Settings.
        /// </summary>
        public const string GlobalCacheKeyPrefix = "Global";
        private readonly ICacheManager _cacheManager;
        
        public TypedGlobalCacheManager(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        public TypedGlobalCacheManager()
        {
            _cacheManager = new CacheManager();
        }

        public T GetCachedItem()
        {
            T item;
            item = default(T);
            var o = _cacheManager.GetCachedItem(CacheKey);
            if (o != null)
            {
                item = o as T;
            }

            return item;
        }

        public void AddItemToCache(T item, bool replaceIfExists = false)
        {
            _cacheManager.AddCacheItem(CacheKey, item, replaceIfExists);
        }

        public void Clear()
        {
            // Removes every key that starts with this type's key, so a type whose name extends
            // this one is cleared too.
            _cacheManager.ClearKeysThatStartWith(CacheKey);
        }

        public static string CacheKey { get { return GlobalCacheKeyPrefix + "_" + typeof(T).Name; } }
    }
}

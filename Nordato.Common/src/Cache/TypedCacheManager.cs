namespace Nordato.Common.Cache
{
    /// <summary>
    /// Keeps items of one type in an <see cref="ICacheManager"/>, under keys prefixed with the type's
    /// name so that different types never share a key.
    /// </summary>
    public class TypedCacheManager<T> where T : class
    {
        private static readonly string KeyPrefix = typeof(T).FullName + "_";

        public TypedCacheManager()
            : this(new CacheManager())
        {
        }

        public TypedCacheManager(ICacheManager cacheManager)
        {
            CacheManager = cacheManager;
        }

        protected ICacheManager CacheManager { get; private set; }

        public T GetCachedItem(string key)
        {
            return CacheManager.GetCachedItem(CreateCacheKey(key)) as T;
        }

        public void AddItemToCache(string key, T item, bool replaceIfExists = false)
        {
            CacheManager.AddCacheItem(CreateCacheKey(key), item, replaceIfExists);
        }

        public void Clear()
        {
            CacheManager.ClearKeysThatStartWith(KeyPrefix);
        }

        protected string CreateCacheKey(string key)
        {
            return KeyPrefix + key;
        }

        /// <summary>
        /// The caller's key for a key made by <see cref="CreateCacheKey"/>.
        /// </summary>
        protected string GetOriginalKey(string cacheKey)
        {
            return cacheKey.StartsWith(KeyPrefix, System.StringComparison.Ordinal) ? cacheKey.Substring(KeyPrefix.Length) : cacheKey;
        }
    }
}

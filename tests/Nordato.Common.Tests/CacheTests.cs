using System;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using Nordato.Common.Cache;
using Xunit;

namespace Nordato.Common.Tests
{
    public class CacheTests
    {
        private static CacheManager NewCache()
        {
            // NotRemovable keeps memory trimming from evicting entries mid-test; items with an
            // expiry still expire. Each call builds its own MemoryCache, so tests share no
            // entries.
            return new CacheManager(new MemoryCache("test"), new CacheItemPolicy { Priority = CacheItemPriority.NotRemovable });
        }

        [Fact]
        public void AddGetReplaceAndRemove()
        {
            var cache = NewCache();

            // With false, an existing key keeps its value; only true overwrites it.
            cache.AddCacheItem("license_1", "first", false);
            cache.AddCacheItem("license_1", "second", false);
            Assert.Equal("first", cache.GetCachedItem("license_1"));

            cache.AddCacheItem("license_1", "third", true);
            Assert.Equal("third", cache.GetCachedItem("license_1"));
            Assert.True(cache.ContainsKey("license_1"));

            cache.RemoveCachedItem("license_1");
            Assert.False(cache.ContainsKey("license_1"));
            Assert.Null(cache.GetCachedItem("license_1"));
        }

        [Fact]
        public void ItemsExpire()
        {
            var cache = NewCache();

            // Expiry comes as a DateTime, as a policy, or as null for none. The sleep below is
            // more than twice the 300 ms, leaving room for timer granularity.
            cache.AddCacheItem("user", "licence id", DateTime.Now.AddMilliseconds(300), true);
            cache.AddCacheItemWithPolicy("ad", "connection", new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddMilliseconds(300) }, true);
            cache.AddCacheItem("kept", "value", (DateTime?)null, true);
            Assert.Equal("licence id", cache.GetCachedItem("user"));

            Thread.Sleep(700);

            Assert.Null(cache.GetCachedItem("user"));
            Assert.Null(cache.GetCachedItem("ad"));
            Assert.Equal("value", cache.GetCachedItem("kept"));
        }

        [Fact]
        public void ClearByPrefixAndClearAll()
        {
            var cache = NewCache();
            cache.AddCacheItem("License_a", 1, true);
            cache.AddCacheItem("License_b", 2, true);
            cache.AddCacheItem("LicenseForUser_a", 3, true);

            // The match is a plain prefix, so "LicenseForUser_a" survives while both "License_"
            // keys go.
            cache.ClearKeysThatStartWith("License_");

            Assert.Equal(new[] { "LicenseForUser_a" }, cache.GetKeyValuePairs().Select(p => p.Key));

            cache.Clear();
            Assert.Empty(cache.GetKeyValuePairs());
        }

        private class Spec { public string Name; }
        private class OtherSpec { public string Name; }

        [Fact]
        public void TypedCacheKeepsTypesApart()
        {
            var shared = NewCache();
            // Both typed managers share one cache. The same key must still not collide across
            // types, and Clear on one must leave the other's entries.
            var specs = new TypedCacheManager<Spec>(shared);
            var others = new TypedCacheManager<OtherSpec>(shared);

            specs.AddItemToCache("key", new Spec { Name = "spec" });
            others.AddItemToCache("key", new OtherSpec { Name = "other" });
            // Adding an existing key through the typed manager keeps the first value, so "spec" is
            // still read back.
            specs.AddItemToCache("key", new Spec { Name = "ignored" });

            Assert.Equal("spec", specs.GetCachedItem("key").Name);
            Assert.Equal("other", others.GetCachedItem("key").Name);

            specs.Clear();
            Assert.Null(specs.GetCachedItem("key"));
            Assert.Equal("other", others.GetCachedItem("key").Name);
        }

        /// <summary>
        /// Goes under the typed manager's own methods to attach a policy. CreateCacheKey builds the
        /// stored key and GetOriginalKey maps it back for the callback.
        /// </summary>
        private class ExpiringSpecCache : TypedCacheManager<Spec>
        {
            public string Removed;

            public ExpiringSpecCache(ICacheManager cacheManager) : base(cacheManager) { }

            public void Add(string key, Spec spec, int milliseconds)
            {
                CacheManager.AddCacheItemWithPolicy(CreateCacheKey(key), spec, new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddMilliseconds(milliseconds),
                    RemovedCallback = args => Removed = GetOriginalKey(args.CacheItem.Key)
                }, true);
            }
        }

        [Fact]
        public void TypedCacheExpiryReportsTheCallersKey()
        {
            var cache = new ExpiringSpecCache(NewCache());

            cache.Add("product;version", new Spec(), 200);
            // MemoryCache removes expired items on access or on its periodic sweep. The Get below
            // runs before Removed is checked so the removal has surely happened.
            Thread.Sleep(500);

            Assert.Null(cache.GetCachedItem("product;version"));
            Assert.Equal("product;version", cache.Removed);
        }
    }
}

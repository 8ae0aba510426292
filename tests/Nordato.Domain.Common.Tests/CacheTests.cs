/*
 * Exercises the caches for user groups, group security identifiers and recipient data, plus the
 * persisted cache that saves to and loads from a file. Each manager wraps a CacheManager, and the
 * persisted managers add PersistCache, Clear and LoadCache. Keys get a GUID suffix so entries from
 * other tests or earlier saved files cannot collide with them. The collection attribute places
 * these tests in the "Global settings" collection, so xUnit does not run them in parallel with
 * other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Cache.RecipientCache;
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Types.ActiveDirectory;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    [Collection("Global settings")]
    public class CacheTests
    {
        /// <summary>
        /// Appends the 32 hex digits of a new GUID (format "N", no hyphens), so each call gives a
        /// distinct key.
        /// </summary>
        private static string Unique(string name)
        {
            return name + "-" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void UserGroupsAreCachedPerUser()
        {
            var users = new UserCacheManager(new CacheManager());
            var user = Unique("alice");
            var groups = new List<ActiveDirectoryGroup> { new ActiveDirectoryGroup { SamNameWithDomain = @"CORP\Finance" } };

            // An unknown user gives null, not an empty list.
            Assert.Null(users.GetCachedGroups(user));
            users.AddActiveDirectoryGroups(user, groups);
            // Same rather than Equal: the cache hands back the very list instance that was stored.
            Assert.Same(groups, users.GetCachedGroups(user));
            Assert.Null(users.GetCachedGroups(Unique("bob")));
        }

        [Fact]
        public void GroupSidIsStoredOnceAndReadBack()
        {
            var sids = new GroupSecurityIdentifierCacheManager(new PersistedCacheManager(new CacheManager()));
            var group = Unique("Finance");

            // An unknown group gives an empty string rather than null.
            Assert.Equal(string.Empty, sids.GetGroupSidValue(group));
            sids.StoreGroupSidValue(group, "S-1-5-21-1");
            // The second store for the same group does not replace the first; the lookup with the
            // upper-cased name still finds the entry, so group names are matched
            // case-insensitively, and a null name throws ArgumentNullException.
            sids.StoreGroupSidValue(group, "S-1-5-21-2");
            Assert.Equal("S-1-5-21-1", sids.GetGroupSidValue(group.ToUpperInvariant()));
            Assert.Throws<ArgumentNullException>(() => sids.GetGroupSidValue(null));
        }

        [Fact]
        public void RecipientAttributesAndGroupsAreCachedPerRecipient()
        {
            var persisted = new PersistedCacheManager(new CacheManager());
            var recipients = new RecipientCacheManager(new CacheManager(), persisted);
            var recipient = Unique("bob") + "@example.com";
            var expiry = DateTime.Now.AddHours(1);

            // The two attribute names differ only in case, so the second add replaces the first
            // and the upper-cased lookup gets the later value.
            recipients.AddAttribute(recipient, "alice", "department", "Finance", expiry, true);
            recipients.AddAttribute(recipient, "alice", "Department", "Legal", expiry, true);
            // A stored false membership is distinct from a missing one: TryGetGroupMembership
            // returns true with false for the former and returns false for the latter.
            recipients.AddGroupMembership(recipient, "alice", @"CORP\Finance", true, expiry, true);
            recipients.AddGroupMembership(recipient, "alice", @"CORP\Legal", false, expiry, true);

            Assert.Equal("Legal", recipients.GetAttributeValue(recipient, "alice", "DEPARTMENT"));
            Assert.Null(recipients.GetAttributeValue(recipient, "alice", "title"));
            Assert.True(recipients.TryGetGroupMembership(recipient, "alice", @"corp\finance", out var inFinance));
            Assert.True(inFinance);
            Assert.True(recipients.TryGetGroupMembership(recipient, "alice", @"CORP\Legal", out var inLegal));
            Assert.False(inLegal);
            Assert.False(recipients.TryGetGroupMembership(recipient, "alice", @"CORP\Sales", out _));
            // Entries are keyed by the lower-cased recipient address.
            Assert.Contains(recipient.ToLowerInvariant(), recipients.GetKeyValuePairs().Keys);

            // Removing the entry taken from GetKeyValuePairs also drops that recipient's
            // attributes.
            recipients.Remove(recipients.GetKeyValuePairs()[recipient.ToLowerInvariant()]);
            Assert.Null(recipients.GetAttributeValue(recipient, "alice", "department"));
        }

        [Fact]
        public void PersistedCacheSurvivesSaveAndLoad()
        {
            var persisted = new PersistedCacheManager(new CacheManager());
            var key = Unique("group");
            var expired = Unique("expired");
            persisted.Add(key, new GroupSecurityIdentifierCacheItem { GroupSid = "S-1-5-32-544" }, 60);
            // Added with a negative lifetime, so this entry must not come back after loading,
            // while the first one, added with 60, does.
            persisted.Add(expired, new GroupSecurityIdentifierCacheItem { GroupSid = "S-1-0" }, -1);
            persisted.PersistCache();
            // PersistCache writes a file named NORDATO.Cache.tcpg in the package data directory.
            Assert.True(File.Exists(Path.Combine(NordatoPackageDataProvider.DataDirectory, "NORDATO.Cache.tcpg")));

            // Clear empties the in-memory cache, so the key is gone until LoadCache reads it back
            // from the file.
            persisted.Clear();
            Assert.Null(persisted.Get<GroupSecurityIdentifierCacheItem>(key));

            persisted.LoadCache();
            Assert.Equal("S-1-5-32-544", persisted.Get<GroupSecurityIdentifierCacheItem>(key).GroupSid);
            Assert.Null(persisted.Get<GroupSecurityIdentifierCacheItem>(expired));
            Assert.Contains(key, persisted.GetKeyValuePairs<GroupSecurityIdentifierCacheItem>().Keys);
        }

        /// <summary>
        /// Declared in the test assembly and marked Serializable, so saving and loading must handle
        /// an item type from outside the cache library.
        /// </summary>
        [Serializable]
        public class TestAssemblyCacheItem : IPersistableCacheItem
        {
            public string Value { get; set; }
        }

        [Fact]
        public void AValueOfATypeFromAnotherAssemblySurvivesSaveAndLoad()
        {
            var persisted = new PersistedCacheManager(new CacheManager());
            var key = Unique("other-assembly");
            persisted.Add(key, new TestAssemblyCacheItem { Value = "kept" }, 60);
            persisted.PersistCache();

            persisted.Clear();
            persisted.LoadCache();
            // The null-conditional turns a failed load into an assertion on a null value rather
            // than a NullReferenceException.
            Assert.Equal("kept", persisted.Get<TestAssemblyCacheItem>(key)?.Value);
        }

        [Fact]
        public void ChangesQueuedBeforeASecondManagerIsMadeAreStillSaved()
        {
            var persisted = new PersistedCacheManager(new CacheManager());
            var key = Unique("queued");
            persisted.Add(key, new GroupSecurityIdentifierCacheItem { GroupSid = "S-1-5-32-545" }, 60);
            // A second manager created between the add and the save must not cause the pending
            // change made through the first to be lost.
            new PersistedCacheManager(new CacheManager());
            persisted.PersistCache();

            persisted.Clear();
            persisted.LoadCache();
            Assert.Equal("S-1-5-32-545", persisted.Get<GroupSecurityIdentifierCacheItem>(key).GroupSid);
        }
    }
}

/*
 * Caches licenses in two hops: one entry maps a lower-cased user name to a license id, and a
 * second entry maps that id to the License object. A user lookup reads both entries in turn and
 * returns null if either is missing. Adding for a user writes the id entry first, which expires at
 * the license's ExpirationDate, and then the license entry. Keys are the prefix, a space and the
 * value, so Clear can drop either kind by prefix.
 */
using System;
using System.Runtime.Caching;
using Nordato.Common.Cache;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Cache
{
    public class LicenseCacheManager : ILicenseCacheManager
    {
        private readonly ICacheManager cacheManager;
        public const string LicenseForUserCacheKeyPrefix = "LicenseIdForUser";
        public const string LicenseCacheKeyPrefix = "LicenseForLicenseId";


        public LicenseCacheManager(ICacheManager cacheManager)
        {
            this.cacheManager = cacheManager;
        }

        /// <summary>
        /// Finds the license id stored under the user key, then reads the license entry for that
        /// id; a miss at either step gives null.
        /// </summary>
        public License GetCachedLicense(string userName)
        {
            License license = null;
            var userIdCacheKey = LicenseForUserCacheKey(userName);
            var obj = cacheManager.GetCachedItem(userIdCacheKey);
            if (obj != null)
            {
                // The user entry holds the license id as a Guid, as written by
                // AddLicenseToCache(userName, license).
                var licenseId = (Guid)obj;
                var licenseCacheKey = LicenseCacheKey(licenseId.ToString());
                obj = cacheManager.GetCachedItem(licenseCacheKey);
                if (obj != null)
                {
                    // Returns null if the entry under the license key is not a License.
                    license = obj as License;
                }

            }
            return license;
        }

        /// <summary>
        /// Checks to see if user is in cache.  This will save hitting DB
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public bool ContainsUser(string userName)
        {
            // Checks only the user-to-id entry, so true does not guarantee that
            // GetCachedLicense(userName) finds the license entry as well.
            var userIdCacheKey = LicenseForUserCacheKey(userName);
            return cacheManager.ContainsKey(userIdCacheKey);
        }

        public License GetCachedLicense(Guid licenseId)
        {
            License license = null;
            var licenseCacheKey = LicenseCacheKey(licenseId.ToString());
            var obj = cacheManager.GetCachedItem(licenseCacheKey);
            if (obj != null)
            {
                license = obj as License;
            }
            return license;
        }

        public void AddLicenseToCache(License license, bool replaceIfExists = false)
        {
            cacheManager.AddCacheItem(LicenseCacheKey(license.LicenseId.ToString()), license, replaceIfExists);
        }

        public void AddLicenseToCache(string userName, License license, bool replaceIfExists = false)
        {
            // The user entry stores only the license id and expires with the license; the License
            // object itself goes in under its own key on the next line.
            cacheManager.AddCacheItem(LicenseForUserCacheKey(userName), license.LicenseId, license.ExpirationDate, replaceIfExists);
            AddLicenseToCache(license, replaceIfExists);
        }

        public void Clear()
        {
            // An empty argument yields the bare prefix plus a space, e.g. "LicenseForLicenseId ",
            // so every key built by LicenseCacheKey matches.
            cacheManager.ClearKeysThatStartWith(LicenseCacheKey(""));
            cacheManager.ClearKeysThatStartWith(LicenseForUserCacheKey(""));
        }

        public static string LicenseForUserCacheKey(string userName)
        {
            // Lower-casing makes lookups case-insensitive, e.g. "Bob" gives "LicenseIdForUser
            // bob".
            return LicenseForUserCacheKeyPrefix + " " + userName.ToLowerInvariant();
        }

        public static string LicenseCacheKey(string licenseId)
        {
            return LicenseCacheKeyPrefix + " " + licenseId;
        }
    }
}

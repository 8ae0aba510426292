/*
 * Caches licenses, looked up by user name or by license Guid; both add overloads default
 * replaceIfExists to false.
 */
using System;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Cache
{
    public interface ILicenseCacheManager
    {
        License GetCachedLicense(string userName);
        bool ContainsUser(string userName);        
        License GetCachedLicense(Guid licenseId);
        void AddLicenseToCache(License license, bool replaceIfExists = false);
        void AddLicenseToCache(string userName, License license, bool replaceIfExists = false);
        void Clear();
    }
}

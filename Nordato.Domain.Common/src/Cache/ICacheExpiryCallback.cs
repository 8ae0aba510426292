/*
 * Callback that receives the key and the item of an expired cache entry.
 */
namespace Nordato.Domain.Common.Cache
{
    public interface ICacheExpiryCallback
    {
        void CacheEntryExpired(string key, object item);
    }
}

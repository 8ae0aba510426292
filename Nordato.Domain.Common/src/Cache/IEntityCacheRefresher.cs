/*
 * Contract with a single Clear operation that resets an entity cache.
 */
namespace Nordato.Domain.Common.Cache
{
    public interface IEntityCacheRefresher
    {
        void Clear();
    }
}

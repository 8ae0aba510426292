
/*
 * Pairs a persistable cache item with the persistence operation pending for it.
 */
namespace Nordato.Domain.Common.Cache
{
    public class PendingCacheItem
    {
        public PersistableCacheItem PersistableCacheItem { get; set; }
        public PersistenceOperation PendingOperation { get; set; }

    }
}

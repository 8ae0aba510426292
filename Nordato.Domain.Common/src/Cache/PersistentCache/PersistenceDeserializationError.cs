/*
 * Pairs a persistent cache item with the exception raised while deserializing it.
 */
using System;

namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public class PersistenceDeserializationError
    {
        public IPersistentCacheItem PersistentCacheItem { get; set; }

        public Exception Exception { get; set; }
    }
}

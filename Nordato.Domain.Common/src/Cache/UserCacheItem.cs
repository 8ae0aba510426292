/*
 * Persistable cache item that carries only a user name.
 */
using System;
using Nordato.Domain.Common.Cache;


namespace Nordato.Domain.Common.Cache
{
    [Serializable]
    public class UserCacheItem : IPersistableCacheItem
    {
        public string UserName { get; set; }
    }
}

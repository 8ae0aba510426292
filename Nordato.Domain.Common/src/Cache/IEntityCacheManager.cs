/*
 * Caches entity lists under a type-name string; T is chosen on each call and is not tied to the
 * key.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Common.Cache
{
    public interface IEntityCacheManager
    {
         IList<T> GetEntities<T>(string typeName);
         bool ContainsKey(string typeName);
         void AddEntitiesToCache<T>(string typeName, IList<T> entitiesList);
    }
}

/*
 * Stores entity lists in a shared cache under keys made of this object's runtime type name, a
 * colon and the lowercased type name passed in. A lookup returns null when the key is missing or
 * holds something other than an IList<T>. Clear removes every key that starts with the bare
 * prefix.
 */
using System.Collections.Generic;

using Nordato.Common.Cache;

namespace Nordato.Domain.Common.Cache
{
	public class EntityCacheManager : IEntityCacheManager, IEntityCacheRefresher
	{
		private readonly ICacheManager cacheManager;

		public EntityCacheManager(ICacheManager cacheManager)
		{
			this.cacheManager = cacheManager;
		}

		public IList<T> GetEntities<T>(string typeName)
		{
			return cacheManager.GetCachedItem(CreateCacheKey(typeName)) as IList<T>;
		}

		public bool ContainsKey(string typeName)
		{
			return cacheManager.ContainsKey(CreateCacheKey(typeName));
		}

		public void AddEntitiesToCache<T>(string typeName, IList<T> entitiesList)
		{
			cacheManager.AddCacheItem(CreateCacheKey(typeName), entitiesList, true);
		}

		public void Clear()
		{
			var key = CreateCacheKey(string.Empty);
			cacheManager.ClearKeysThatStartWith(key);
		}

		/// <summary>
		/// Lowercasing makes type names case-insensitive, so "Order" and "order" share one entry.
		/// </summary>
		private string CreateCacheKey(string key)
		{
			return GetType().Name + ":" + key.ToLowerInvariant();
		}
	}
}

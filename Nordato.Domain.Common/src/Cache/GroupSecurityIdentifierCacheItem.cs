/*
 * Serializable persisted-cache entry that holds one group's security identifier string.
 */
using System;

namespace Nordato.Domain.Common.Cache
{
	[Serializable]
	public class GroupSecurityIdentifierCacheItem : IPersistableCacheItem
	{
		public string GroupSid { get; set; }
	}
}

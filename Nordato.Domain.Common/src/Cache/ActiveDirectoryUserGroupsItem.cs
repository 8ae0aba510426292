/*
 * Serializable user-cache entry that holds one user's Active Directory group list.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Cache
{
	[Serializable]
	public class ActiveDirectoryUserGroupsItem : UserCacheItem
	{
		public List<ActiveDirectoryGroup> Groups { get; set; }
	}
}

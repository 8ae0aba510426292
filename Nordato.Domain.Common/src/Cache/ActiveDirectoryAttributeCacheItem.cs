/*
 * Extends UserCacheItem with the name and string value of a single directory attribute, and is
 * marked serializable.
 */
namespace Nordato.Domain.Common.Cache
{
    using System;

    [Serializable]
    public class ActiveDirectoryAttributeCacheItem : UserCacheItem
    {
        public string AttributeName
        {
            get;
            set;
        }

        public string AttributeValue
        {
            get;
            set;
        }
    }
}

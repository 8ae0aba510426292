/*
 * Identifies a persistent cache row by type and key, without its item or times.
 */
namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public interface IPersistentCacheItemSummary
    {
        string CacheType { get; set; }
        string Key { get; set; }     
    }
}

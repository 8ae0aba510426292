namespace Nordato.Domain.Common.Cache
{
    /// <summary>
    /// Marks a value that the persisted cache may hold and write to its store.
    /// </summary>
    public interface IPersistableCacheItem
    {
    }
}

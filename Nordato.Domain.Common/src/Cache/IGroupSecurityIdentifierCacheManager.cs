/*
 * Maps group names to security-identifier strings, stored and read separately.
 */
namespace Nordato.Domain.Common.Cache
{
    public interface IGroupSecurityIdentifierCacheManager
    {
        string GetGroupSidValue(string groupName);
        void StoreGroupSidValue(string groupName, string sidValue);
    }
}

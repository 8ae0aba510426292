/*
 * Holds one const string, which callers compile into their own code, so changing it means
 * recompiling them.
 */
namespace Nordato.Domain.Common
{
    public static class WcfNamespaces
    {
        public const string RootNamespace = "http://vendor.example/ent/d/1";   
    }
}

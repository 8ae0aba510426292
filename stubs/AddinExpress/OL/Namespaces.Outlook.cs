// Stand-in for the AddinExpress.OL.Rules and AddinExpress.Extensions namespaces of Add-in Express:
// 017 imports them and uses no type from them. A namespace is only visible to other assemblies
// through a type, hence the empty ones here.
namespace AddinExpress.OL.Rules
{
    internal static class OutlookRulesNamespaceAnchor { }
}

namespace AddinExpress.Extensions
{
    internal static class OutlookExtensionsNamespaceAnchor { }
}

// Stand-in for the AddinExpress.Base namespace of Add-in Express: 014 imports it and uses no type
// from it. A namespace is only visible to other assemblies through a type, hence the empty one here.
namespace AddinExpress.Base
{
    internal static class WordNamespaceAnchor { }
}

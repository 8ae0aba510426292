/*
 * The kinds of plugin: metadata, encryption, packaging or obligation.
 */
namespace Nordato.Plugin.Interface
{
    public enum PluginType
    {
        Metadata,
        Encryption,
        Packaging,
        Obligation
    }
}

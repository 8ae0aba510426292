/*
 * Metadata plugin description: read and write capability, a default namespace and a native-adapter
 * flag.
 */
namespace Nordato.Plugin.Interface
{
    public interface IMetadataPluginInformation : IPluginInformation
    {
        bool CanRead { get; }
        bool CanWrite { get; }
        string DefaultNameSpace { get; }
        bool IsNativeAdapter { get; }
    }
}

/*
 * Packaging plugin description, adding multi-file and tamper-detection flags.
 */
namespace Nordato.Plugin.Interface
{
    public interface IPackagingPluginInformation : IPluginInformation
    {
        bool MultiFileSupport { get; }
        bool TamperDetection { get; }
    }
}

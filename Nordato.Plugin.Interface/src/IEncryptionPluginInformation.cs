/*
 * Encryption plugin description, adding a Symetric flag to the common information.
 */
namespace Nordato.Plugin.Interface
{
    public interface IEncryptionPluginInformation : IPluginInformation
    {
        bool Symetric { get; }
    }
}

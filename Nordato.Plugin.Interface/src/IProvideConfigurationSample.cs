/*
 * Plugins implementing this return an example configuration as a string.
 */
namespace Nordato.Plugin.Interface
{
    public interface IProvideConfigurationSample
    {
        string GetConfigurationSample();
    }
}

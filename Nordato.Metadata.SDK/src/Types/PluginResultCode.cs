/*
 * Per-plugin outcome codes, covering success, license, plugin, trusted-label, timeout and skip
 * cases.
 */
namespace Nordato.Metadata.SDK.Types
{
    public enum PluginResultCode
    {
        Success,
        LicenseError,
        PluginError,
        SignedTrustedLabelWarning,
        SignedTrustedLabelError,
        PluginTimeOut,
        PluginSkipped
    }
}

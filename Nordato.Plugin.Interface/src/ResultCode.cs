/*
 * Outcome codes, where Failure aliases Error and NoMetadata aliases None.
 */
namespace Nordato.Plugin.Interface
{
    public enum ResultCode
    {
        Success,
        Error,
        None,
        Failure = Error,
        NoMetadata = None
    }
}

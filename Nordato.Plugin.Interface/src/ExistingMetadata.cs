/*
 * A three-state answer stored in WriteResult.HasExistingMetadata, where Indeterminate is the
 * default zero value.
 */
namespace Nordato.Plugin.Interface
{
    public enum ExistingMetadata
    {
        Indeterminate,
        Yes,
        No
    }
}

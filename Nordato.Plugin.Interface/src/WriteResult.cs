/*
 * Result of a metadata write: whether metadata already existed, plus optional extra details.
 */
namespace Nordato.Plugin.Interface
{
    public class WriteResult : OperationResult
    {
        public ExistingMetadata HasExistingMetadata { get; set; }
        public ExtraResultInformation HasExtraInformation { get; set; }
    }
}

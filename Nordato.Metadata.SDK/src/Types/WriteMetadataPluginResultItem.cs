/*
 * Per-plugin write outcome plus a three-state flag for prior metadata, which defaults to Yes.
 */
namespace Nordato.Metadata.SDK.Types
{
    public class WriteMetadataPluginResultItem : PluginInformation
    {
        public enum ExistingMetadata
        {
			Yes,
			No,
			Indeterminate
        }

        public ExistingMetadata PreviousMetadata { get; set; }
    }
}

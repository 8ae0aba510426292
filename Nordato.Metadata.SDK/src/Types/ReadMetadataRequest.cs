/*
 * Pairs read options, created with defaults, with the target collection, which starts null.
 */
namespace Nordato.Metadata.SDK.Types
{
    public class ReadMetadataRequest
    {
        public ReadMetadataRequest()
        {
            Options = new ReadMetadataOptions();
        }

        public ReadMetadataOptions Options { get; set; }
        public MetadataTargetCollection TargetCollection { get; set; }
    }
}

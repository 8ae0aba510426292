/*
 * Write request that holds options, a target collection and the metadata to write; only Options is
 * set on construction, and the other two start null.
 */
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Metadata.SDK.Types
{
    public class WriteMetadataRequest
    {
        public WriteMetadataRequest()
        {
            Options = new WriteMetadataOptions();
        }

        public WriteMetadataOptions Options { get; set; }
        public MetadataTargetCollection TargetCollection { get; set; }
        public SerializableMetadata Metadata { get; set; }
    }
}

/*
 * Adds the serializable metadata sets to one plugin's read result.
 */
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Metadata.SDK.Types
{
    public class ReadMetadataPluginResultItem : PluginInformation
    {
        public SerializableMetadata[] MetadataSets { get; set; }
    }
}

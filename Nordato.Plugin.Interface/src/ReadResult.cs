/*
 * Result of a metadata read, adding the sets found; null unless assigned.
 */
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Plugin.Interface
{
    public class ReadResult: OperationResult
    {
        public SerializableMetadata[] MetadataSets { get; set; }
    }
}

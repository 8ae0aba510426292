using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem.MetadataStringParsers
{
    /// <summary>
    /// Represents a class that can convert a token body string into metadata.
    /// </summary>
    interface IMetadataStringParser
    {
        /// <summary>
        /// Determines whether this instance can parse the specified hint.
        /// </summary>
        /// <param name="hint">The hint.</param>
        bool CanParse(string hint);

        /// <summary>
        /// Parses the specified content.
        /// </summary>
        /// <param name="content">The content.</param>
        SerializableMetadata Parse(string content);

        /// <summary>
        /// Serializes the specified metadata.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        string Serialize(SerializableMetadata metadata);
    }
}

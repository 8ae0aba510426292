using System.Linq;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem.IO
{
    /// <summary>
    /// Represents an object that extracts the metadata from a document into a standard metadata structure.
    /// </summary>
    /// <typeparam name="TFromType">The type of source document.</typeparam>
    public interface IReadMetadata<in TFromType>
    {
        /// <summary>
        /// Reads the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        SerializableMetadata Read(TFromType source);
    }
}

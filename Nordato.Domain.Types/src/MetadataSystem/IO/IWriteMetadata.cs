using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using System.Linq;

namespace Nordato.Domain.Types.MetadataSystem.IO
{
    /// <summary>
    /// Represents an object that writes metadata from a standard metadata structure into a document.
    /// </summary>
    /// <typeparam name="TToType">The type of the destination type.</typeparam>
    public interface IWriteMetadata<in TToType>
    {
        /// <summary>
        /// Writes the specified destination.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <param name="metadata">The metadata.</param>
        void Write(TToType destination, SerializableMetadata metadata);
    }
}

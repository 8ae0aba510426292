using System;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// A transform struct that is used to convert metadata from one format to another
    /// </summary>
    public interface IMetadataTransform
    {
        /// <summary>
        /// Transforms the metadata NOT to the view specified in this instance
        /// </summary>
        /// <param name="metadata">The object containing the (optional) schemaView to use as a base and the metadata to transform</param>
        /// <param name="onEvent">Event callback to be invoked when the transform experiences certain events</param>   
        /// <returns>The untranslated metadata in a serializable format</returns>
        SerializableMetadata TransformFrom(IMetadataContainer metadata, Action<TransformationEventArgs> onEvent = null);

    }
}

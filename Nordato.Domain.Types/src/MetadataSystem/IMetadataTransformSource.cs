using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents an object that can return a metadata translator.
    /// </summary>
    public interface IMetadataTransformSource
    {
        /// <summary>
        /// Returns a metadata transform object for a schema view.
        /// </summary>
        /// <param name="toSchemaView">The optional schema view to use as a base for the transform</param>
        /// <returns>The resulting translator</returns>
        IMetadataTransform GetMetadataTransform(SchemaView toSchemaView);

    }
}

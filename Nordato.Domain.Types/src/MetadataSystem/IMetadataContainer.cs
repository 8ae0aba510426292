using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents an object containing a document's metadata.
    /// </summary>
    public interface IMetadataContainer : IHaveProperties
    {
        /// <summary>
        /// The namespace of the document's metadata schema.
        /// </summary>
        string Namespace { get; }

        /// <summary>
        /// The unique tracking identifier of the document's metadata.
        /// </summary>
        System.Guid TrackingId { get; set; }
    }
}

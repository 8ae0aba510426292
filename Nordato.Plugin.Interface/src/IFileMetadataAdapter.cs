/*
 * Contract for metadata plugins. Read returns the metadata sets found on a target, and Write
 * stores one SerializableMetadata on it; both take plugin-specific settings as an untyped object.
 * ProductFeatures lists licensing features.
 */
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using System.Collections.Generic;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Plugin.Interface
{
    public interface IFileMetadataAdapter
    {
        ReadResult Read(IMetadataTarget target, object customSettings);
        WriteResult Write(IMetadataTarget target, SerializableMetadata metadata, object customSettings);

        IEnumerable<ProductFeature> ProductFeatures();
    }
}

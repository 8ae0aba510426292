/*
 * Contract for a plugin cache whose initialization returns messages and which is looked up by GUID
 * strings for adapter-and-information pairs.
 */
using System.Collections.Generic;
using Nordato.Plugin.Interface;
using System;

namespace Nordato.Metadata.SDK
{
    public interface IPluginCache
    {
        IEnumerable<MetadataMessage> Initialize();
        IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation>> GetMetadataPlugins(IEnumerable<string> guids);
        bool IsCacheEmpty();
    }
}

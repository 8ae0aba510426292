using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Tests
{
    /// <summary>
    /// A plug-in under the OPC plug-in's id, whose specification asks for a licensed feature. It
    /// counts the calls it gets: behind the licence gate it must get none.
    /// </summary>
    [Export(typeof(IFileMetadataAdapter))]
    [MetadataPluginInformation("OPC test plug-in", typeof(OpcTestPlugin), TestData.OpcPluginId, CPU.Both, true, true, true)]
    public class OpcTestPlugin : IFileMetadataAdapter
    {
        public static int Calls;

        public ReadResult Read(IMetadataTarget target, object customSettings)
        {
            Interlocked.Increment(ref Calls);
            return new ReadResult { Result = ResultCode.NoMetadata };
        }

        public WriteResult Write(IMetadataTarget target, SerializableMetadata metadata, object customSettings)
        {
            Interlocked.Increment(ref Calls);
            return new WriteResult { Result = ResultCode.Error };
        }

        public IEnumerable<ProductFeature> ProductFeatures()
        {
            return new[] { ProductFeature.MetadataPluginOpc };
        }
    }
}

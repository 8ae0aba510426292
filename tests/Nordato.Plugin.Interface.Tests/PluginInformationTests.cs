using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Xunit;

namespace Nordato.Plugin.Interface.Tests
{
    /// <summary>
    /// Used as DataClass, and as a type that carries no plug-in attribute at all.
    /// </summary>
    public class Settings { }

    /// <summary>
    /// The positional flags come back as CanRead true, CanWrite false and IsNativeAdapter true.
    /// OSMaximumVersion and the default namespace are left unset.
    /// </summary>
    [Export(typeof(IFileMetadataAdapter))]
    [MetadataPluginInformation("Office", typeof(IFileMetadataAdapter), "5f0c6c2e-35a4-4a8e-9b53-0d51b6f5e0a1", CPU.X64, true, false, true,
        OSMinimumVersion = OSVersion.Windows7, OSServerOnly = true, DataClass = typeof(Settings), SettingNames = "Timeout")]
    public class OfficeAdapter : IFileMetadataAdapter
    {
        public ReadResult Read(IMetadataTarget target, object customSettings) { return new ReadResult(); }
        public WriteResult Write(IMetadataTarget target, SerializableMetadata metadata, object customSettings) { return new WriteResult(); }
        public IEnumerable<ProductFeature> ProductFeatures() { return Enumerable.Empty<ProductFeature>(); }
    }

    /// <summary>
    /// Carries no attribute of its own. The lookups must return null for it instead of the base
    /// class's attribute.
    /// </summary>
    public class DerivedAdapter : OfficeAdapter { }

    /// <summary>
    /// Sets no optional arguments, so its OS and DataClass values show the defaults.
    /// </summary>
    [PluginInformation("Plain", typeof(object), "guid-plain", CPU.Both)]
    public class PlainPlugin { }

    /// <summary>
    /// The trailing true is read back as Symetric.
    /// </summary>
    [EncryptionPluginInformation("Cipher", typeof(IEncryptionAdapter), "guid-cipher", CPU.X86, true)]
    public class CipherPlugin { }

    public class PluginInformationTests
    {
        [Fact]
        public void MetadataAttributeIsReadBackFromTheType()
        {
            IMetadataPluginInformation info = MetadataPluginInformationAttribute.GetMetadataPluginInformation(typeof(OfficeAdapter));
            Assert.Equal("Office", info.Name);
            Assert.Equal(typeof(IFileMetadataAdapter), info.Type);
            Assert.Equal("5f0c6c2e-35a4-4a8e-9b53-0d51b6f5e0a1", info.Guid);
            Assert.Equal(CPU.X64, info.CPU);
            Assert.True(info.CanRead);
            Assert.False(info.CanWrite);
            Assert.True(info.IsNativeAdapter);
            // An unset default namespace reads as an empty string, not null.
            Assert.Equal("", info.DefaultNameSpace);
            Assert.Equal(OSVersion.Windows7, info.OSMinimumVersion);
            // An unset maximum reads Any, while an unset minimum on PlainPlugin reads Undefined.
            Assert.Equal(OSVersion.Any, info.OSMaximumVersion);
            Assert.True(info.OSServerOnly);
            Assert.Equal(typeof(Settings), info.DataClass);
            Assert.Equal("Timeout", info.SettingNames);
            // The general lookup finds the metadata attribute too.
            Assert.IsType<MetadataPluginInformationAttribute>(PluginInformationAttribute.GetPluginInformation(typeof(OfficeAdapter)));
        }

        [Fact]
        public void LookupsIgnoreInheritedAttributesAndOtherPluginKinds()
        {
            Assert.Null(PluginInformationAttribute.GetPluginInformation(typeof(DerivedAdapter)));
            Assert.Null(MetadataPluginInformationAttribute.GetMetadataPluginInformation(typeof(DerivedAdapter)));
            Assert.Null(PluginInformationAttribute.GetPluginInformation(typeof(Settings)));

            IPluginInformation plain = PluginInformationAttribute.GetPluginInformation(typeof(PlainPlugin));
            Assert.Equal("Plain", plain.Name);
            Assert.Equal(OSVersion.Undefined, plain.OSMinimumVersion);
            Assert.False(plain.OSServerOnly);
            Assert.Null(plain.DataClass);
            Assert.Null(MetadataPluginInformationAttribute.GetMetadataPluginInformation(typeof(PlainPlugin)));

            var cipher = Assert.IsAssignableFrom<IEncryptionPluginInformation>(PluginInformationAttribute.GetPluginInformation(typeof(CipherPlugin)));
            Assert.True(cipher.Symetric);
            Assert.Equal(CPU.X86, cipher.CPU);
        }

        [Fact]
        public void MefExportsCarryTheAttributeAsMetadataView()
        {
            // PlainPlugin is in the catalog but has no Export, so Single proves that only
            // OfficeAdapter is exported.
            using (var container = new CompositionContainer(new TypeCatalog(typeof(OfficeAdapter), typeof(PlainPlugin))))
            {
                var export = Assert.Single(container.GetExports<IFileMetadataAdapter, IMetadataPluginInformation>());
                Assert.Equal("Office", export.Metadata.Name);
                Assert.Equal(CPU.X64, export.Metadata.CPU);
                Assert.Equal(OSVersion.Windows7, export.Metadata.OSMinimumVersion);
                Assert.True(export.Metadata.CanRead);
                Assert.False(export.Metadata.CanWrite);
                Assert.IsType<OfficeAdapter>(export.Value);
            }
        }

        [Fact]
        public void AddedEnumNamesKeepTheOrderCallersCompareBy()
        {
            // Callers compare levels with < and >, so Information < Warning <= Error < Critical
            // must hold. Added names are aliases with the same value.
            Assert.True(MetadataMessage.MessageLevel.Critical > MetadataMessage.MessageLevel.Error);
            Assert.True(MetadataMessage.MessageLevel.Error >= MetadataMessage.MessageLevel.Warning);
            Assert.True(MetadataMessage.MessageLevel.Information < MetadataMessage.MessageLevel.Warning);
            Assert.Equal(MetadataMessage.MessageLevel.Info, MetadataMessage.MessageLevel.Informational);
            Assert.Equal(ResultCode.Error, ResultCode.Failure);
            Assert.Equal(ResultCode.None, ResultCode.NoMetadata);
            // Undefined must be the zero value, because an unset OSVersion reads as it.
            Assert.Equal(OSVersion.Undefined, default(OSVersion));
        }

        [Fact]
        public void SetResultKeepsEveryMessageAndTheLastErrorText()
        {
            var result = new ReadResult();
            var failure = new InvalidOperationException("locked");
            // The first call gives error text and an exception. The second gives neither, so
            // ErrorMessage keeps "file is locked" while Result takes the last code.
            result.SetResult(ResultCode.Error, MetadataMessage.MessageLevel.Warning, "first", "file is locked", failure);
            result.SetResult(ResultCode.NoMetadata, MetadataMessage.MessageLevel.Info, "second");

            Assert.Equal(ResultCode.NoMetadata, result.Result);
            Assert.Equal("file is locked", result.ErrorMessage);
            Assert.Equal(new[] { "first", "second" }, result.Messages.Select(m => m.Message));
            Assert.Same(failure, result.Messages[0].Exception);
            Assert.Null(result.Messages[1].Exception);
            Assert.Equal(MetadataMessage.MessageLevel.Info, result.Messages[1].Level);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nordato.Domain.Types.Licensing;
using Nordato.Metadata.SDK.Types;
using Rhino.Licensing;
using Xunit;

namespace Nordato.Metadata.SDK.Tests
{
    /// <summary>
    /// The SDK as a caller runs it: built from a package and a configuration name, then asked to
    /// read and write a file's metadata. No licence the product's key signed exists here, so the
    /// licence gate lets no plug-in through.
    /// </summary>
    public class MetadataApiTests
    {
        public MetadataApiTests()
        {
            TestData.Touch();
        }

        [Fact]
        public void WithoutLicenceNoPluginReadsOrWritesTheFile()
        {
            var api = new MetadataAPI(TestData.PackageName, "Default");
            var file = TestData.NewFile("report.docx", "body");

            // Each file gives one result, with a plug-in error and its message rather than an
            // exception.
            var read = Assert.Single(api.ReadAllMetadataProperties(file));
            Assert.Equal(ReadMetadataResultItem.StatusCode.PluginError, read.Status);
            Assert.Equal("There are no plugins available for reading this file type.", read.ErrorMessage);
            Assert.Contains("There are no plugins available for reading this file type.", api.ReadMetadataProperties(file));

            var written = Assert.Single(api.WriteAllMetadataProperties(file, "Classification=Secret|"));
            Assert.Equal(WriteMetadataResultItem.StatusCode.PluginError, written.Status);
            Assert.Equal("No plugins are available to write this metadata.", written.ErrorMessage);

            // The plug-in was never called and the file still holds its original text.
            Assert.Equal(0, OpcTestPlugin.Calls);
            Assert.Equal("body", File.ReadAllText(file));
        }

        [Fact]
        public void ConfigurationWithAForgedLicenceIsRefusedAtConstruction()
        {
            // A bad licence fails when the API is built, not on the first call.
            Assert.Throws<LicenseNotFoundException>(() => new MetadataAPI(TestData.PackageName, "Licensed"));
        }

        [Fact]
        public void UnknownConfigurationOrBadArgumentsAreRejected()
        {
            var missing = Assert.Throws<ArgumentException>(() => new MetadataAPI(TestData.PackageName, "NoSuchConfig"));
            // The message joins both missing configurations with ", ".
            Assert.Equal("Unable to find an associated TMS configuration, Unable to find an associated TMI configuration", missing.Message);
            Assert.Throws<ArgumentException>(() => new MetadataAPI("", "Default"));

            var api = new MetadataAPI(TestData.PackageName, "Default");
            Assert.Throws<ArgumentException>(() => api.ReadAllMetadataProperties(""));
            Assert.Throws<ArgumentException>(() => api.WriteAllMetadataProperties(TestData.NewFile("a.docx", ""), ""));
            // Empty arguments throw, but a relative path becomes a FileError result and an absent
            // file becomes a RequestError result.
            var relative = Assert.Single(api.ReadAllMetadataProperties("relative.docx"));
            Assert.Equal(ReadMetadataResultItem.StatusCode.FileError, relative.Status);
            var absent = Assert.Single(api.ReadAllMetadataProperties(Path.Combine(TestData.Directory, "absent.docx")));
            Assert.Equal(ReadMetadataResultItem.StatusCode.RequestError, absent.Status);
        }

        [Fact]
        public void LicenceGateDropsPluginsWhoseFeaturesAreNotLicensed()
        {
            var opc = TestData.TmsWithOpcPlugin().PluginRuntimeSettings.Single();
            var unknown = new Domain.Types.Api.PluginRuntimeSetting { PluginId = Guid.NewGuid() };
            var licenseWithoutFeatures = new License { LicensedProductFeatures = new List<LicensedProductFeatures>() };

            // The plug-in with an unknown id is kept, and the OPC one is dropped under a null
            // licence or one with no features; a null list gives an empty result.
            Assert.Equal(new[] { unknown }, ReadManager.FilterLicensedPlugins(new[] { opc, unknown }, null));
            Assert.Equal(new[] { unknown }, ReadManager.FilterLicensedPlugins(new[] { opc, unknown }, licenseWithoutFeatures));
            Assert.Empty(ReadManager.FilterLicensedPlugins(null, licenseWithoutFeatures));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Rhino.Licensing;
using Xunit;
using ConfigContainer = Nordato.Domain.Client.Entities.ConfigContainer;
using License = Nordato.Domain.Client.Entities.License;

namespace Nordato.Domain.Client.Tests
{
    /// <summary>
    /// A configuration package as the admin side writes it, read back by configuration name.
    /// </summary>
    public class TmsConfigurationDataProviderTests
    {
        /// <summary>
        /// Writes one configuration container, its Tms and Tmi sections and, when given, its
        /// licence. It returns only the file name, which the reader resolves against
        /// "DataDirectory".
        /// </summary>
        private static string WritePackage(string configName, License license)
        {
            var name = TestData.NewPackageName();
            var container = ConfigContainer.CreateConfigContainer(Guid.NewGuid(), configName, 1, true, false, true, 1, 1, DateTime.UtcNow, true);
            container.LicenseId = license?.LicenseId;

            // Tms settings are stored as JSON and Tmi settings with SimpleSerializer, each in a
            // section keyed by container id and product.
            var tms = new TmsConfiguration();
            tms.PluginRuntimeSettings.Add(new PluginRuntimeSetting { PluginId = Guid.NewGuid(), Priority = 5, ReadEnabled = true });
            var tmi = new TmiConfiguration();
            tmi.Schemas.Add(new Schema { Name = "Corporate", IsDefault = true, NamespaceUri = "urn:corp" });

            // The using block closes the package before the test opens it again by name.
            using (var package = new NordatoPackageDataProvider(Path.Combine(TestData.Directory, name), true, license == null))
            {
                package.SaveEntities(new List<ConfigContainer> { container });
                package.SaveEntities(new List<string> { JsonConvert.SerializeObject(tms) }, NordatoPackageDataProvider.GetSectionName(container.ConfigContainerId, (int)NordatoProduct.Tms));
                package.SaveEntities(new List<string> { SimpleSerializer.Serialize(tmi) }, NordatoPackageDataProvider.GetSectionName(container.ConfigContainerId, (int)NordatoProduct.Tmi));
                if (license != null)
                    package.SaveEntities(new List<License> { license });
            }

            return name;
        }

        [Fact]
        public void ReadsTheNamedConfigurationFromThePackage()
        {
            // With no licence written, GetLicense gives null rather than throwing.
            var name = WritePackage("Default", null);

            using (var provider = new TmsConfigurationDataProvider(new NordatoPackageDataProvider(name)))
            {
                // Configuration names match ignoring case: "DEFAULT" and "default" both find
                // "Default".
                Assert.Equal(5, Assert.Single(provider.GetTmsConfiguration("DEFAULT").PluginRuntimeSettings).Priority);
                Assert.Equal("urn:corp", provider.GetTmiConfiguration("default").DefaultSchema.NamespaceUri);
                Assert.Null(provider.GetLicense("Default"));

                // An unknown name gives null from all three getters, not an exception.
                Assert.Null(provider.GetTmsConfiguration("Other"));
                Assert.Null(provider.GetTmiConfiguration("Other"));
                Assert.Null(provider.GetLicense("Other"));
            }
        }

        [Fact]
        public void LicenceOfTheConfigurationIsRefusedWithoutTheProductKey()
        {
            // The licence XML is signed with the throwaway key from TestData. Reading the
            // configuration still works, but reading its licence throws.
            var license = License.CreateLicense(Guid.NewGuid(), "Forger Ltd", Guid.NewGuid(), TestData.ForgedLicense());
            var name = WritePackage("Licensed", license);

            using (var provider = new TmsConfigurationDataProvider(new NordatoPackageDataProvider(name)))
            {
                Assert.NotNull(provider.GetTmsConfiguration("Licensed"));
                Assert.Throws<LicenseNotFoundException>(() => provider.GetLicense("Licensed"));
            }
        }
    }
}

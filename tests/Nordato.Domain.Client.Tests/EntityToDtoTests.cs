using System;
using System.Linq;
using Newtonsoft.Json;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.Licensing;
using Rhino.Licensing;
using Xunit;
using ConfigContainer = Nordato.Domain.Client.Entities.ConfigContainer;
using GlobalConfigContainer = Nordato.Domain.Client.Entities.GlobalConfigContainer;
using License = Nordato.Domain.Client.Entities.License;
using SerializedConfigPart = Nordato.Domain.Client.Entities.SerializedConfigPart;

namespace Nordato.Domain.Client.Tests
{
    /// <summary>
    /// The stored entities turned into transfer objects, the way a client reads its configuration.
    /// </summary>
    public class EntityToDtoTests
    {
        /// <summary>
        /// One session for every test; the expected configuration version comes from it.
        /// </summary>
        private static readonly ClientDomainSessionContext Session = new ClientDomainSessionContext();
        private static int CurrentVersion => (int)Session.DefaultConfigurationVersion;

        private static ConfigContainer Container(string name)
        {
            // Every container gets one group whose name has a "|" part. The full name shows in the
            // DTO; the summary keeps the part before "|".
            var container = ConfigContainer.CreateConfigContainer(Guid.NewGuid(), name, 1, true, false, true, 3, 2, DateTime.UtcNow, true);
            container.Groups.Add(Entities.Group.CreateGroup(Guid.NewGuid(), "Staff|S-1-5-21", container.ConfigContainerId));
            return container;
        }

        private static SerializedConfigPart Part(ConfigContainer container, NordatoProduct product, int version, string xml, string json)
        {
            // JSON-only parts pass no XML, and an empty string is stored in its place.
            var part = SerializedConfigPart.CreateSerializedConfigPart(Guid.NewGuid(), container.ConfigContainerId, (int)product, version, DateTime.UtcNow, xml ?? string.Empty);
            part.JsonPart = json;
            container.SerializedConfigParts.Add(part);
            return part;
        }

        private static TmsConfiguration Tms(int priority)
        {
            var tms = new TmsConfiguration();
            tms.PluginRuntimeSettings.Add(new PluginRuntimeSetting { PluginId = Guid.NewGuid(), Priority = priority, ReadEnabled = true });
            return tms;
        }

        [Fact]
        public void ConfigContainerBecomesClientDtoWithTheSessionsVersionOfEachPart()
        {
            var container = Container("Default");
            Part(container, NordatoProduct.Tms, CurrentVersion, null, JsonConvert.SerializeObject(Tms(7)));
            // An older version of the same product is dropped. Only the priority-7 part survives,
            // so the DTO holds two parts: Tms then Tmi.
            Part(container, NordatoProduct.Tms, CurrentVersion - 1, null, JsonConvert.SerializeObject(Tms(1)));
            var tmi = new TmiConfiguration();
            tmi.Schemas.Add(new Schema { Name = "Corporate", IsDefault = true, NamespaceUri = "urn:corp" });
            // This part has XML and no JSON, so it must be read from XML.
            Part(container, NordatoProduct.Tmi, CurrentVersion, SimpleSerializer.Serialize(tmi), null);

            var dto = Assert.IsType<ClientConfigContainer>(container.ToDto(Session));

            Assert.Equal("Default", dto.Name);
            Assert.Equal(container.ConfigContainerId, dto.ConfigContainerId);
            Assert.Equal("Staff|S-1-5-21", Assert.Single(dto.Groups).Name);
            Assert.Null(dto.License);
            Assert.Equal(2, dto.SerializedConfigParts.Count);
            var tms = Assert.IsType<TmsConfiguration>(dto.SerializedConfigParts[0].ProductConfiguration);
            Assert.Equal(7, Assert.Single(tms.PluginRuntimeSettings).Priority);
            var readTmi = Assert.IsType<TmiConfiguration>(dto.SerializedConfigParts[1].ProductConfiguration);
            Assert.Equal("urn:corp", readTmi.DefaultSchema.NamespaceUri);
        }

        [Fact]
        public void UnreadablePartFailsTheWholeContainer()
        {
            var container = Container("Broken");
            // One unreadable part makes the whole conversion throw rather than skip that part.
            Part(container, NordatoProduct.Tms, CurrentVersion, null, "{ not json");

            Assert.Throws<DtoDeserializationException>(() => container.ToDto(Session));

            var unmapped = Container("Unmapped");
            // The JSON is valid; the product has no configuration type to read it into.
            Part(unmapped, NordatoProduct.Owa, CurrentVersion, null, "{}");
            Assert.Throws<DtoException>(() => unmapped.ToDto(Session));
        }

        [Fact]
        public void GlobalConfigContainerReadsJsonBeforeXml()
        {
            var global = GlobalConfigContainer.CreateGlobalConfigContainer(Guid.NewGuid(), DateTime.UtcNow);
            // JSON wins when present, and its XmlPart is ignored. The XML-only part is read from
            // XML, and the old-version part is dropped. That leaves priorities 4 then 9.
            var jsonPart = new Entities.SerializedGlobalConfigPart { SerializedGlobalConfigPartId = Guid.NewGuid(), GlobalConfigContainerId = global.GlobalConfigContainerId, NordatoProduct = (int)NordatoProduct.Tms, ConfigurationVersion = CurrentVersion, XmlPart = "<ignored/>", JsonPart = JsonConvert.SerializeObject(Tms(4)) };
            var xmlPart = new Entities.SerializedGlobalConfigPart { SerializedGlobalConfigPartId = Guid.NewGuid(), GlobalConfigContainerId = global.GlobalConfigContainerId, NordatoProduct = (int)NordatoProduct.Tms, ConfigurationVersion = CurrentVersion, XmlPart = SimpleSerializer.Serialize(Tms(9)) };
            var oldPart = new Entities.SerializedGlobalConfigPart { SerializedGlobalConfigPartId = Guid.NewGuid(), GlobalConfigContainerId = global.GlobalConfigContainerId, NordatoProduct = (int)NordatoProduct.Tms, ConfigurationVersion = CurrentVersion - 1, XmlPart = "<ignored/>" };
            global.SerializedGlobalConfigParts.Add(jsonPart);
            global.SerializedGlobalConfigParts.Add(xmlPart);
            global.SerializedGlobalConfigParts.Add(oldPart);

            var dto = Assert.IsType<ClientGlobalConfigContainer>(global.ToDto(Session));

            Assert.Equal(global.GlobalConfigContainerId, dto.GlobalConfigContainerId);
            Assert.Equal(new[] { 4, 9 }, dto.SerializedGlobalConfigParts.Select(p => ((TmsConfiguration)p.ProductConfiguration).PluginRuntimeSettings.Single().Priority));
        }

        [Fact]
        public void LicenceNotSignedWithTheProductKeyIsRefusedOnEveryConversion()
        {
            // Every conversion that touches this licence must throw, including the container's
            // summary.
            var license = License.CreateLicense(Guid.NewGuid(), "Forger Ltd", Guid.NewGuid(), TestData.ForgedLicense());
            var container = Container("Licensed");
            container.License = license;
            var global = GlobalConfigContainer.CreateGlobalConfigContainer(Guid.NewGuid(), DateTime.UtcNow);
            global.License = license;

            Assert.Throws<LicenseNotFoundException>(() => license.ToDto(Session));
            Assert.Throws<LicenseNotFoundException>(() => license.ToSummaryDto(Session));
            Assert.Throws<LicenseNotFoundException>(() => container.ToDto(Session));
            Assert.Throws<LicenseNotFoundException>(() => container.ToSummaryDto(Session));
            Assert.Throws<LicenseNotFoundException>(() => global.ToDto(Session));
        }

        [Fact]
        public void SummaryWithoutLicenceCarriesTheContainersFields()
        {
            var container = Container("Summary");
            // A summary never reads the parts, so this bad JSON does no harm.
            Part(container, NordatoProduct.Tms, CurrentVersion, null, "{ never read");

            var summary = container.ToSummaryDto(Session);

            Assert.Equal("Summary", summary.Name);
            Assert.Equal(3, summary.Revision);
            // Group names stop before "|": "Staff|S-1-5-21" gives "Staff".
            Assert.Equal(new[] { "Staff" }, summary.GetGroupNames());
            Assert.Null(summary.LicenseSummary);
        }
    }
}

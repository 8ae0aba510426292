using System;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Metadata.SDK.Types;
using Nordato.Plugin.Interface;
using Xunit;
using AllowLevel = Nordato.Domain.Types.MetadataSystem.Behaviors.SimpleFieldChangedActivity.AllowLevel;

namespace Nordato.Metadata.SDK.Tests
{
    /// <summary>
    /// The value rules the service applies to metadata it reads and is asked to write.
    /// </summary>
    public class MetadataServiceTests
    {
        public MetadataServiceTests()
        {
            TestData.Touch();
        }

        private static SerializableMetadata Metadata(params string[] nameValues)
        {
            var metadata = new SerializableMetadata { Namespace = "urn:corp" };
            // Arguments come in name, value pairs, so their count must be even.
            for (var i = 0; i < nameValues.Length; i += 2)
            {
                var property = new SerializableMetadataProperty(nameValues[i]);
                property.Values.Add(new SerializableMetadataValue(nameValues[i + 1]));
                metadata.Properties.Add(property);
            }

            return metadata;
        }

        private static ReadMetadataResultItem Read(ReadMetadataResultItem.StatusCode status, params string[] nameValues)
        {
            return new ReadMetadataResultItem { Status = status, CombinedMetadata = Metadata(nameValues) };
        }

        /// <summary>
        /// A service over a TMI schema whose Classification field warns on any change and refuses a
        /// downgrade, and a licence summary that licenses nothing.
        /// </summary>
        private static MetadataService ServiceWithChangeRules(out IEnumerable<MetadataMessage> messages)
        {
            var rule = new SimpleFieldChangedActivity { OnChange = AllowLevel.Warning, OnChangeMessage = "Changed", OnDowngrade = AllowLevel.NotAllow, OnDowngradeMessage = "No downgrade", OnUpgrade = AllowLevel.Allow };
            var tmi = new Domain.Types.Api.ProductFeatures.TmiConfiguration();
            tmi.Schemas.Add(TestData.CorporateSchema(new SchemaItemBehaviorSettings { OnChange = new Sequence { Activities = { rule } } }));
            var service = new MetadataService(TestData.TmsWithOpcPlugin(), tmi, new LicenseSummary { LicensedProductFeatures = new List<LicensedProductFeatures>() });
            // ToList enumerates the messages here, so whatever runs while they are produced is
            // done before the service is returned.
            messages = service.Initialize().ToList();
            return service;
        }

        private static WriteMetadataRequest Write(params string[] nameValues)
        {
            return new WriteMetadataRequest { Metadata = Metadata(nameValues) };
        }

        [Fact]
        public void InitializeLoadsThePluginFolderAndTheDefaultSchema()
        {
            ServiceWithChangeRules(out var messages);

            // The count includes the test plug-in even though no licence lets it run.
            Assert.Contains(messages, m => m.Message == "1 plugins loaded");
            Assert.Contains(messages, m => m.Message == "Loading TMI schema into the TMS configuration");
            // No warning or error is logged during setup.
            Assert.DoesNotContain(messages, m => m.Level >= MetadataMessage.MessageLevel.Warning);
        }

        [Fact]
        public void DowngradeIsRefusedAndAnyChangeWarned()
        {
            var service = ServiceWithChangeRules(out _);
            var previous = Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Secret", "Owner", "Ann");

            // The name is matched without regard to case and the value is trimmed, so " public "
            // against Secret counts as a downgrade. The results come in the order On Change, On
            // Downgrade.
            var downgrade = service.ValidateChangeUpgradeDowngrade(previous, Write("classification", " public "));
            Assert.Equal(new[] { "On Change", "On Downgrade" }, downgrade.Select(r => r.Activity));
            Assert.Equal(new[] { AllowLevel.Warning, AllowLevel.NotAllow }, downgrade.Select(r => r.ChangeLevel).ToArray());
            Assert.Equal(new[] { "Changed", "No downgrade" }, downgrade.Select(r => r.Message));

            var upgrade = service.ValidateChangeUpgradeDowngrade(Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Internal"), Write("Classification", "Secret"));
            // OnUpgrade is Allow, so an upgrade adds no entry of its own.
            Assert.Equal(new[] { "On Change" }, upgrade.Select(r => r.Activity));

            // The same value, or a field with no rule, gives an empty result.
            Assert.Empty(service.ValidateChangeUpgradeDowngrade(previous, Write("Classification", "Secret")));
            Assert.Empty(service.ValidateChangeUpgradeDowngrade(previous, Write("Owner", "Bob")));
            // Null, not empty, when the previous read lacks the field or did not succeed.
            Assert.Null(service.ValidateChangeUpgradeDowngrade(Read(ReadMetadataResultItem.StatusCode.Success, "Other", "x"), Write("Classification", "Public")));
            Assert.Null(service.ValidateChangeUpgradeDowngrade(new ReadMetadataResultItem { Status = ReadMetadataResultItem.StatusCode.PluginError }, Write("Classification", "Public")));
        }

        [Fact]
        public void MergeKeepsAgreedValuesAndListsConflictingFields()
        {
            var schema = TestData.CorporateSchema();
            // Merging needs no plug-ins, configuration or licence.
            var service = new MetadataService(null, null, null);
            var response = new ReadMetadataResponse
            {
                Results =
                {
                    Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Secret", "Owner", "Ann"),
                    Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Secret", "Owner", "Bob")
                }
            };

            // With true, each result's CombinedMetadata is cleared once it has been merged.
            service.MergeMetadata(response, schema, true);

            var common = Assert.Single(response.CommonMetadata.Properties);
            Assert.Equal("Classification", common.Name);
            Assert.Equal("Secret", common.Value);
            // The field whose values differ is reported by schema item id, not by name.
            Assert.Equal(new[] { schema.SchemaItems[1].SchemaItemId }, response.ConflictingFieldIds);
            Assert.All(response.Results, r => Assert.Null(r.CombinedMetadata));
        }

        [Fact]
        public void MergeWithAFileWithoutMetadataHasNothingInCommon()
        {
            var schema = TestData.CorporateSchema();
            var service = new MetadataService(null, null, null);
            var response = new ReadMetadataResponse
            {
                Results =
                {
                    Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Secret"),
                    Read(ReadMetadataResultItem.StatusCode.NoMetadata)
                }
            };

            // One file with no metadata leaves nothing in common and marks every schema field as
            // conflicting.
            service.MergeMetadata(response, schema, false);

            Assert.Empty(response.CommonMetadata.Properties);
            Assert.Equal(schema.SchemaItems.Select(i => i.SchemaItemId), response.ConflictingFieldIds);

            var untouched = new ReadMetadataResponse { Results = { Read(ReadMetadataResultItem.StatusCode.Success, "Classification", "Secret") } };
            // With no schema the merge does nothing: CommonMetadata stays null and the results
            // keep their metadata.
            service.MergeMetadata(untouched, null, true);
            Assert.Null(untouched.CommonMetadata);
            Assert.NotNull(untouched.Results[0].CombinedMetadata);
        }
    }
}

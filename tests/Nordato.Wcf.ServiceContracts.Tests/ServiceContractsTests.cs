/*
 * Tests the WCF contract assembly: LoggingHelper's JSON for context properties and actions,
 * PolicyResponse's actions XML, the set of service contracts, and how requests and responses
 * survive DataContractSerializer. RoundTrip writes an object to a memory stream and reads it back,
 * which acts as sending and receiving. Async contracts are checked against their sync twins'
 * actions, name and namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Linq;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts;
using Nordato.Wcf.ServiceContracts.Data;
using Nordato.Wcf.ServiceContracts.Policy;
using Xunit;

namespace Nordato.Wcf.ServiceContracts.Tests
{
    public class LoggingHelperTests
    {
        [Fact]
        public void ContextPropertiesBecomeJsonFromTheFirstContextOnly()
        {
            // Only the first property named Context contributes; the match ignores case, as
            // CONTEXT is picked up, and the later Context entry and the Document property are left
            // out.
            var properties = new List<PolicyRequestProperty>
            {
                new PolicyRequestProperty("Document", "plan.docx"),
                new PolicyRequestProperty("CONTEXT", new List<PolicyRequestProperty>
                {
                    new PolicyRequestProperty("Host", "Word \"16\""),
                    new PolicyRequestProperty("Path", "C:\\a\nb"),
                }),
                new PolicyRequestProperty("Context", new List<PolicyRequestProperty> { new PolicyRequestProperty("Other", "x") }),
            };
            // In the expected JSON, quotes become \", backslashes become \\ and newlines become
            // \n, and entries are joined by a comma and a space.
            Assert.Equal("[{\"name\":\"Host\", \"value\":\"Word \\\"16\\\"\"}, {\"name\":\"Path\", \"value\":\"C:\\\\a\\nb\"}]",
                LoggingHelper.GetContextPropertiesJson(properties));

            // Null input and input without a context property both give an empty string.
            Assert.Equal(string.Empty, LoggingHelper.GetContextPropertiesJson(null));
            Assert.Equal(string.Empty, LoggingHelper.GetContextPropertiesJson(new[] { new PolicyRequestProperty("Document", "x") }));
        }

        [Fact]
        public void ActionsBecomeJsonAndAnEmptyListGivesBrackets()
        {
            var actions = new List<PolicyResultAction>
            {
                new PolicyResultAction("Encrypt") { Name = "Protect \"HR\"" },
                new PolicyResultAction("Block") { Name = "Stop" },
            };
            Assert.Equal("[{\"type\":\"Encrypt\", \"name\":\"Protect \\\"HR\\\"\"}, {\"type\":\"Block\", \"name\":\"Stop\"}]",
                LoggingHelper.GetActionsJson(actions));
            // An empty list gives [] but null gives an empty string, so the two cases differ in
            // the log.
            Assert.Equal("[]", LoggingHelper.GetActionsJson(new List<PolicyResultAction>()));
            Assert.Equal(string.Empty, LoggingHelper.GetActionsJson(null));
        }
    }

    public class PolicyResponseTests
    {
        [Fact]
        public void ActionsXmlEncodesValuesAndLeavesOutMatches()
        {
            var ruleId = Guid.NewGuid();
            var action = new PolicyResultAction("Label") { RuleName = "Tom's <rule>", RuleId = ruleId };
            action.Parameters.Add("Text", "say \"hi\" & 'bye'");
            action.Parameters.Add("Matches", "4111-1111");
            // Matches is left out but matches is kept, so the exclusion is case-sensitive.
            action.Parameters.Add("matches", "kept");
            var response = new PolicyResponse { Actions = new List<PolicyResultAction> { action } };

            // Parsing the result proves that the quotes, apostrophes, < and & were encoded into
            // well-formed XML.
            var xml = XElement.Parse(response.GetActionsXml());
            var written = Assert.Single(xml.Elements("Action"));
            Assert.Equal("Label", (string)written.Attribute("Name"));
            Assert.Equal("Tom's <rule>", (string)written.Attribute("SourceRuleName"));
            Assert.Equal(ruleId.ToString(), (string)written.Attribute("SourceRuleId"));
            Assert.Equal(new[] { "Text=say \"hi\" & 'bye'", "matches=kept" },
                written.Elements("Parameter").Select(p => (string)p.Attribute("Name") + "=" + (string)p.Attribute("Value")));

            // An empty list writes separate opening and closing tags, not a self-closing element.
            Assert.Equal("<Actions></Actions>", new PolicyResponse { Actions = new List<PolicyResultAction>() }.GetActionsXml());
        }
    }

    public class ContractTests
    {
        [Fact]
        public void EveryServiceContractDescribesForWcf()
        {
            var contracts = typeof(ICoreService).Assembly.GetTypes()
                .Where(t => t.IsInterface && t.IsDefined(typeof(ServiceContractAttribute), false)).ToList();
            // Only interfaces that declare [ServiceContract] directly are counted, since inherit
            // is false; adding or removing a contract changes this count.
            Assert.Equal(11, contracts.Count);
            foreach (var contract in contracts)
            {
                var description = ContractDescription.GetContract(contract);
                // GetContract throws for a contract WCF cannot describe, and every contract must
                // have at least one operation.
                Assert.NotEmpty(description.Operations);
            }
        }

        [Fact]
        public void ARequestWithoutIdGetsOneWhenReceived()
        {
            var sent = new PolicyRequest { CorrelationId = "c-1" };
            sent.Properties.Add(new PolicyRequestProperty("Document", "plan.docx"));
            Assert.Contains("CorrelationId=\"c-1\"", sent.ToString());

            var received = RoundTrip(sent);
            // No RequestId was set before sending, yet the received copy has a non-empty one; the
            // final assertion shows that a RequestId set before sending is kept.
            Assert.NotEqual(Guid.Empty, received.RequestId);
            Assert.Equal(sent.RequestReceivedAt, received.RequestReceivedAt);
            Assert.Equal(sent.ServiceUser, received.ServiceUser);
            Assert.True(received.IsAuditable);
            Assert.Equal("plan.docx", received.Properties.Single().Value);

            sent.RequestId = Guid.NewGuid();
            Assert.Equal(sent.RequestId, RoundTrip(sent).RequestId);
        }

        [Fact]
        public void ResponsesCarryTheirResultsOverTheWire()
        {
            Assert.True(RoundTrip(new InstallProductResponse { Success = true }).Success);
            Assert.True(RoundTrip(new DynamicPropertyDeleteValidationResponse { Success = true }).Success);
            Assert.Equal(new[] { "mail" }, RoundTrip(new GetActiveDirectoryGroupAttributesResponse { GroupAttributes = new[] { "mail" } }).GroupAttributes);
        }

        [Theory]
        [InlineData(typeof(IClientDataService), typeof(IClientDataServiceAsync))]
        [InlineData(typeof(Metadata.IMetadataService), typeof(Metadata.IMetadataServiceAsync))]
        public void EachAsyncTwinUsesItsSyncContractsActions(Type syncContract, Type asyncContract)
        {
            // Only request actions (Messages[0]) are compared by this theory.
            var sync = ContractDescription.GetContract(syncContract).Operations.ToDictionary(o => o.Name, o => o.Messages[0].Action);
            foreach (var operation in ContractDescription.GetContract(asyncContract).Operations)
            {
                Assert.Equal(sync[operation.Name], operation.Messages[0].Action);
            }
        }

        [Fact]
        public void ThePolicyAsyncContractHasTheSyncContractsName()
        {
            var sync = ContractDescription.GetContract(typeof(IPolicyService));
            var twin = ContractDescription.GetContract(typeof(IPolicyServiceAsync));
            Assert.Equal(sync.Name, twin.Name);
            Assert.Equal(sync.Namespace, twin.Namespace);
        }

        private static T RoundTrip<T>(T request)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, request);
                // The stream is rewound after writing; otherwise ReadObject would start at the end
                // and find nothing to read.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}

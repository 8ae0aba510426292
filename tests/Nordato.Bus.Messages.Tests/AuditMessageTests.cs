using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordato.Bus.Messages.Audit;
using Nordato.Common;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Auditing;
using Xunit;

namespace Nordato.Bus.Messages.Tests
{
    public class AuditMessageTests
    {
        private static AuditLogMessage NewMessage()
        {
            // Three top-level parameters: a plain one, a Metadata value with a line break, and a
            // nested Recipients tree.
            var message = new AuditLogMessage("Word", AuditLogConstants.Started, LogSeverity.Warning)
            {
                UserId = @"CORP\alice",
                ComputerName = "PC-7",
                ComputerIpV4Address = "10.0.0.7",
                ComputerIpV6Address = "fe80::7",
            };
            message.AuditParameters.Add(new AuditParameter("FileName", "plan.docx"));
            message.AuditParameters.Add(new AuditParameter("Metadata", "<Label>\nSecret</Label>"));
            message.AuditParameters.Add(new AuditParameter("Recipients", null,
                new AuditParameter("Recipient", null, new AuditParameter("Address", "bob@example.org"))));
            return message;
        }

        [Fact]
        public void ConstructorStampsANewMessageAndRequiresASource()
        {
            var before = DateTime.UtcNow;
            var message = new AuditLogMessage("Word", 1003, LogSeverity.Error);
            Assert.NotEqual(Guid.Empty, message.Id);
            Assert.InRange(message.UtcDate, before, DateTime.UtcNow);
            Assert.Equal(1003, message.EventId);
            Assert.Equal(LogSeverity.Error, message.Severity);
            Assert.Equal("Word", message.Source);
            // Every new message gets its own Id.
            Assert.NotEqual(message.Id, new AuditLogMessage("Word", 1003, LogSeverity.Error).Id);

            // A whitespace-only source counts as missing and throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new AuditLogMessage(" ", 1003, LogSeverity.Error));
        }

        [Fact]
        public void CopyIsTheSameMessageWithItsOwnParameterList()
        {
            var original = NewMessage();
            var copy = new AuditLogCollectorMessage(original);
            // The copy keeps the original's Id, so it compares and hashes equal.
            Assert.Equal(original, copy);
            Assert.Equal(original.GetHashCode(), copy.GetHashCode());
            Assert.Equal("PC-7", copy.ComputerName);
            copy.AuditParameters.Add(new AuditParameter("Extra", "1"));
            // Adding to the copy must leave the original's three parameters as they were.
            Assert.Equal(3, original.AuditParameters.Count);
            Assert.NotEqual(original, new AuditLogMessage("Word", 1000, LogSeverity.Warning));
        }

        [Fact]
        public void ToStringListsTheFieldsAndParametersWithoutTheClassName()
        {
            string text = NewMessage().ToString();
            Assert.DoesNotContain("AuditLogMessage", text);
            // Fields and parameters are indented by two spaces.
            Assert.Contains("  EventId=1000", text);
            Assert.Contains("  Source=\"Word\"", text);
            Assert.Contains("  FileName = plan.docx", text);
            Assert.Contains("  Recipients  Recipient = ", text);
        }

        [Fact]
        public void CollectorToStringListsOnlyTheParameters()
        {
            var collector = new AuditLogCollectorMessage(NewMessage());
            // Each parameter is preceded by the separator, and a null value gives "Name = ". Only
            // one child level shows: Recipient is listed but its Address is not.
            Assert.Equal("|FileName = plan.docx|Metadata = <Label>\nSecret</Label>|Recipients = |Recipients|Recipient = ",
                collector.ToString("|"));
            // With no parameters, the result is empty rather than a lone separator.
            Assert.Equal(string.Empty, new AuditLogCollectorMessage("Word", 1000, LogSeverity.Debug).ToString("|"));
        }

        [Fact]
        public void ToXmlWritesTheEventWithParametersAsAttributesAndMetadataLast()
        {
            var message = NewMessage();
            message.AuditParameters.Add(new AuditParameter("FileName", "second.docx"));
            // Ten milliseconds checks that the fraction is written as three digits.
            message.UtcDate = new DateTime(2024, 5, 6, 7, 8, 9, 10, DateTimeKind.Utc);

            var xml = XElement.Parse(message.ToXml());
            Assert.Equal("Event", xml.Name.LocalName);
            Assert.Equal("2024-05-06T07:08:09.010Z", (string)xml.Attribute("DateTime"));
            Assert.Equal("1000", (string)xml.Attribute("EventId"));
            // The event id that AuditLogConstants.Started gives (1000) is written by name.
            Assert.Equal("Started", (string)xml.Attribute("EventType"));
            Assert.Equal("Warning", (string)xml.Attribute("Level"));
            Assert.Equal(@"CORP\alice", (string)xml.Attribute("User"));
            Assert.Equal("PC-7", (string)xml.Attribute("Machine"));
            Assert.Equal("10.0.0.7", (string)xml.Attribute("IPV4"));
            // The first value of a repeated parameter wins.
            Assert.Equal("plan.docx", (string)xml.Attribute("FileName"));
            // Metadata is raw XML with its line breaks removed; parameters with children become elements.
            Assert.Equal("<Metadata><Label>Secret</Label></Metadata><Recipients><Recipient Address=\"bob@example.org\" /></Recipients>",
                string.Concat(xml.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting))));
        }

        [Fact]
        public void UnknownEventIdsAreWrittenAsTheirNumber()
        {
            var message = new AuditLogMessage("Word", 987654, LogSeverity.Debug) { ComputerName = "PC-7" };
            // An id with no known name falls back to its number.
            Assert.Equal("987654", (string)XElement.Parse(message.ToXml()).Attribute("EventType"));
        }

        [Fact]
        public void CollectorMessageSerializesAsAnAuditLogMessageElement()
        {
            var message = new AuditLogCollectorMessage(NewMessage());
            var xml = XElement.Parse(message.Serialize());
            Assert.Equal("AuditLogMessage", xml.Name.LocalName);
            // Serialize writes fields as elements, unlike ToXml, which writes attributes.
            Assert.Equal(message.Id.ToString(), (string)xml.Element("Id"));
            Assert.Equal("Word", (string)xml.Element("Source"));
            Assert.Equal("10.0.0.7", (string)xml.Element("ComputerIpV4Address"));
            Assert.Equal(3, xml.Element("AuditParameters").Elements("AuditParameter").Count());
        }

        [Fact]
        public void ParameterLookupIsExactAndMissingValuesAreEmpty()
        {
            var message = NewMessage();
            message.AuditParameters.Add(new AuditParameter("Subject", null));
            Assert.Equal("plan.docx", message.GetParameterValueByName("FileName"));
            // Lookup is case-sensitive, and a missing name gives an empty string.
            Assert.Equal(string.Empty, message.GetParameterValueByName("filename"));
            // A parameter whose value is null also gives an empty string.
            Assert.Equal(string.Empty, message.GetParameterValueByName("Subject"));
            // GetParameterByName returns null for a missing name, while the value lookup returns
            // empty.
            Assert.Null(message.GetParameterByName("Nothing"));

            var pep = new PepCommonParameters(message);
            Assert.Equal("plan.docx", pep.FileName);
            Assert.Equal(string.Empty, pep.EmailSender);
            // A parameter with children comes back as its XML.
            Assert.Equal("<Recipients><Recipient Address=\"bob@example.org\" /></Recipients>", pep.Recipients);
            Assert.Equal(string.Empty, pep.Attachments);
        }

        [Fact]
        public void SystemNotificationFindsPropertiesByExactName()
        {
            var notification = new SystemNotificationMessage("Service", "Licence", "Admin");
            notification.Properties.Add(new NotificationProperty { Name = "Seats", Value = "5" });
            Assert.Equal("5", notification.GetPropertyValueByName("Seats"));
            // Property lookup is case-sensitive, like parameter lookup.
            Assert.Equal(string.Empty, notification.GetPropertyValueByName("seats"));
            var xml = XElement.Parse(notification.ToXml());
            Assert.Equal("Licence", (string)xml.Attribute("Topic"));
            // Properties are written as attributes named after the property.
            Assert.Equal("5", (string)xml.Attribute("Seats"));
        }
    }
}

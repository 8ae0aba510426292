using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nordato.Domain.Common.Audit;
using Nordato.Domain.Common.ValueSetProvider;
using Nordato.Domain.Common.ValueSetProvider.FlatFile;
using Nordato.Domain.Types.Auditing;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    public class AuditLogFilterTests
    {
        [Fact]
        public void ConfiguredPropertiesAreRedactedIncludingNestedOnes()
        {
            // Duplicate event ids and a null property name are accepted. "Attachment.FileName"
            // matches a FileName only inside an Attachment.
            var filter = new AuditLogFilter(new List<int> { 9, 3, 3 }, new List<string> { "Subject", "Attachment.FileName", "Recipient.Address", null });
            var entry = new List<AuditParameter>
            {
                new AuditParameter("Subject", "Merger plans"),
                new AuditParameter("Classification", "Secret"),
                new AuditParameter("Attachments", null,
                    new AuditParameter("Attachment", null, new AuditParameter("FileName", "plan.docx"), new AuditParameter("Size", "12"))),
                new AuditParameter("Recipients", null,
                    new AuditParameter("Recipient", null, new AuditParameter("Address", "bob@example.com"), new AuditParameter("Type", "To")))
            };

            // Three values are cleared, to an empty string rather than null. Classification, Size
            // and Type keep theirs.
            Assert.Equal(3, filter.RedactFilteredProperties(entry));

            Assert.Equal(string.Empty, entry[0].Value);
            Assert.Equal("Secret", entry[1].Value);
            var attachment = entry[2].Parameters.Single().Parameters;
            Assert.Equal(string.Empty, attachment.Single(p => p.Name == "FileName").Value);
            Assert.Equal("12", attachment.Single(p => p.Name == "Size").Value);
            var recipient = entry[3].Parameters.Single().Parameters;
            Assert.Equal(string.Empty, recipient.Single(p => p.Name == "Address").Value);
            Assert.Equal("To", recipient.Single(p => p.Name == "Type").Value);
        }

        [Fact]
        public void EventsAreFilteredByIdAndEmptyFiltersKeepEverything()
        {
            // An event is filtered out only when its id is in the list; the repeated 3 changes
            // nothing.
            var filter = new AuditLogFilter(new List<int> { 9, 3, 3 }, null);
            Assert.True(filter.IsEventFilteredOut(3));
            Assert.False(filter.IsEventFilteredOut(4));

            // Null lists filter no event and redact nothing, even an Attachment with no children.
            var open = new AuditLogFilter(null, null);
            var entry = new List<AuditParameter> { new AuditParameter("Subject", "kept"), new AuditParameter("Attachments", null, new AuditParameter("Attachment", null)) };
            Assert.False(open.IsEventFilteredOut(3));
            Assert.Equal(0, open.RedactFilteredProperties(entry));
            Assert.Equal("kept", entry[0].Value);
        }

        [Fact]
        public void NestedMatchWithLeafChildrenIsSearchedBelowItsParts()
        {
            // When the matched FileName has children instead of a value, the search goes down into
            // them. Extension is left, and the nested FileName is cleared, counting 1.
            var filter = new AuditLogFilter(null, new List<string> { "Attachment.FileName" });
            var fileName = new AuditParameter("FileName", null,
                new AuditParameter("Extension", "docx"), new AuditParameter("Part", null, new AuditParameter("FileName", "plan.docx")));
            var entry = new List<AuditParameter> { new AuditParameter("Attachments", null, new AuditParameter("Attachment", null, fileName)) };

            Assert.Equal(1, filter.RedactFilteredProperties(entry));
            Assert.Equal("docx", fileName.Parameters[0].Value);
            Assert.Equal(string.Empty, fileName.Parameters[1].Parameters.Single().Value);
        }
    }

    public class FlatFileValueSetProviderTests
    {
        private static readonly LineBreakSeparatedValueAttributeProvider Provider = new LineBreakSeparatedValueAttributeProvider();

        private static string ValueFile()
        {
            var path = TestData.NewPath("values.txt");
            // Angle-bracket lines are headers. Under "<projects>" the header match ignores case,
            // giving Apollo and Gemini: "a,b" and the second Apollo are dropped, and Red under
            // "<Teams>" is not read. A blank header gives every non-header value with the same
            // drops.
            File.WriteAllLines(path, new[] { "Alpha", "<Projects>", "Apollo", "a,b", "Gemini", "Apollo", "", "<Teams>", "Red" });
            return path;
        }

        private static Dictionary<string, string> Parameters(string path, string header)
        {
            return new Dictionary<string, string>
            {
                { LineBreakSeparatedValueAttributeProvider.Name_FlatFilePath, path },
                { LineBreakSeparatedValueAttributeProvider.Name_Header, header }
            };
        }

        [Fact]
        public void ValuesUnderTheHeaderAreRead()
        {
            var values = Provider.GetValueSet(Provider.Id, Parameters(ValueFile(), "<projects>")).Values.Select(v => v.ValueAsText);
            Assert.Equal(new[] { "Apollo", "Gemini" }, values);

            var all = Provider.GetValueSet(Provider.Id, Parameters(ValueFile(), " ")).Values.Select(v => v.ValueAsText);
            Assert.Equal(new[] { "Alpha", "Apollo", "Gemini", "Red" }, all);

            Assert.Equal("Subject Line Delimited", Provider.GetConfiguration().Caption);
        }

        [Fact]
        public void WrongIdOrParametersAreRejectedAndMissingFileGivesNoValues()
        {
            // A wrong id, null parameters or missing keys throw the validation exception. A
            // missing file only gives an empty set.
            Assert.Throws<ValueSetProviderValidationException>(() => Provider.GetValueSet(Guid.NewGuid(), Parameters(ValueFile(), "")));
            Assert.Throws<ValueSetProviderValidationException>(() => Provider.GetValueSet(Provider.Id, null));
            Assert.Throws<ValueSetProviderValidationException>(() => Provider.GetValueSet(Provider.Id, new Dictionary<string, string> { { "FilePath", "x" } }));
            Assert.Empty(Provider.GetValueSet(Provider.Id, Parameters(TestData.NewPath("absent.txt"), "")).Values);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Schemas.Extensions;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.MetadataSystem.Transforms;
using Xunit;

namespace Nordato.Domain.Types.Tests
{
    public class MetadataStringTests
    {
        private const string Ns = "http://example.test/meta";

        [Fact]
        public void XmlMetadataRoundTripsThroughFromStringAndToString()
        {
            var id = Guid.NewGuid();
            // The elements carry a namespace prefix, and the value "A;B" is split on the semicolon
            // into two values.
            var xml = "<metadata xmlns:m=\"" + Ns + "\" id=\"" + id + "\"><m:Level value=\"Secret\" /><m:Caveats value=\"A;B\" /></metadata>";

            var metadata = Metadata.FromString(xml);

            Assert.Equal(Ns, metadata.Namespace);
            Assert.Equal(id, metadata.TrackingId);
            Assert.Equal(new object[] { "Secret" }, metadata.GetValues("Level"));
            Assert.Equal(new object[] { "A", "B" }, metadata.GetValues("Caveats"));

            // With no parser named, FromString tells the format from the text itself.
            var again = Metadata.FromString(Metadata.ToString(metadata, Metadata.Parser.Xml));
            Assert.Equal(id, again.TrackingId);
            Assert.Equal(new object[] { "A", "B" }, again.GetValues("Caveats"));
        }

        [Fact]
        public void UserStringRoundTripsWithDirectivesAndIndexedValues()
        {
            var id = Guid.NewGuid();
            // Directives start with '@', the blank line is skipped, and quotes may be single or
            // double; the indexed names gather into one list of values.
            var text = "@NAMESPACE=" + Ns + "\n@TRACKINGID=" + id + "\nLevel='Secret'\n\nCaveats[0]='A'\nCaveats[1]=\"B\"\n";

            var metadata = Metadata.FromString(text);

            Assert.Equal(Ns, metadata.Namespace);
            Assert.Equal(id, metadata.TrackingId);
            Assert.Equal(new object[] { "A", "B" }, metadata.GetValues("Caveats"));

            var written = Metadata.ToString(metadata, Metadata.Parser.UserString);
            // The double-quoted input comes back single-quoted.
            Assert.Contains("Caveats[1]='B'", written);
            Assert.Equal(new object[] { "Secret" }, Metadata.FromString(written, Metadata.Parser.UserString).GetValues("Level"));
        }

        [Fact]
        public void UserStringLineWithoutEqualsIsRejected()
        {
            // A line with no '=' fails the whole parse, even after a good line.
            var error = Assert.Throws<FormatException>(() => Metadata.FromString("Level=Secret\nbroken", Metadata.Parser.UserString));
            Assert.Equal(Properties.ErrorMessages.InvalidMetadataTextFormatMissingEq, error.Message);
        }

        [Fact]
        public void JsonMetadataIsParsedButNotWritten()
        {
            var id = Guid.NewGuid();
            var json = "{\"Metadata\":{\"id\":\"" + id + "\",\"ns\":\"" + Ns + "\",\"props\":[{\"n\":\"Level\",\"vals\":[{\"value\":\"Secret\"}]}]}}";

            var metadata = Metadata.FromString(json);

            Assert.Equal(id, metadata.TrackingId);
            Assert.Equal(Ns, metadata.Namespace);
            Assert.Equal(new object[] { "Secret" }, metadata.GetValues("Level"));
            // JSON without a "Metadata" root gives null rather than an exception.
            Assert.Null(new JsonMetadataStringParser().Parse("{\"Other\":1}"));
            // JSON can be read but never written; Serialize throws.
            Assert.Throws<NotSupportedException>(() => new JsonMetadataStringParser().Serialize(metadata));
        }

        [Fact]
        public void JsonMetadataKeepsNonAsciiText()
        {
            var json = "{\"Metadata\":{\"ns\":\"" + Ns + "\",\"props\":[{\"n\":\"Stufe\",\"vals\":[{\"value\":\"Geheim – Zürich\"}]}]}}";

            // Non-ASCII characters pass through the parser unchanged.
            Assert.Equal(new object[] { "Geheim – Zürich" }, Metadata.FromString(json).GetValues("Stufe"));
        }

        [Fact]
        public void XmlWithoutANamespaceIsNotMetadata()
        {
            // XML with no namespace is treated as not being metadata, and the result is null
            // rather than an exception.
            Assert.Null(Metadata.FromString("<metadata id=\"" + Guid.NewGuid() + "\"><Level value=\"x\" /></metadata>"));
        }

        [Fact]
        public void CloneIsADeepCopy()
        {
            var metadata = new SerializableMetadata { Namespace = Ns };
            metadata.SetValues("Level", "Secret");

            // The copy keeps the tracking id, but setting values on it leaves the original's
            // values alone.
            var copy = (SerializableMetadata)metadata.Clone();
            copy.SetValues("Level", "Public");

            Assert.Equal(metadata.TrackingId, copy.TrackingId);
            Assert.Equal(new object[] { "Secret" }, metadata.GetValues("Level"));
            Assert.Equal(new object[] { "Public" }, copy.GetValues("Level"));
        }

        [Fact]
        public void MetaPathSplitsAndJoinsSegments()
        {
            var path = new MetaPath("Document.Marking.Level");

            Assert.Equal("Level", path.Name);
            Assert.Equal("Document.Marking", path.ParentPath.FullPath);
            // A single segment has no parent, so ParentPath is null.
            Assert.Null(new MetaPath("Level").ParentPath);
            Assert.Equal("Document.Marking.Level", (new MetaPath("Document") + "Marking.Level").FullPath);
            Assert.Equal(path, (MetaPath)"Document.Marking.Level");
            // An empty segment between dots is a format error.
            Assert.Throws<FormatException>(() => new MetaPath("Document..Level"));
        }

        private static SchemaView TargetView()
        {
            var caveats = new SchemaItem { SchemaItemId = Guid.NewGuid(), Name = "Caveats", IsEnabled = true, MaxSelections = 5 };
            var level = new SchemaItem { SchemaItemId = Guid.NewGuid(), Name = "Level", IsEnabled = true, Index = 1 };
            var marking = new SchemaItem { SchemaItemId = Guid.NewGuid(), Name = "Marking", IsEnabled = true };
            // The tree is linked both ways, through ParentSchemaItem here and ChildSchemaItems
            // below.
            level.ParentSchemaItem = marking;
            caveats.ParentSchemaItem = marking;
            marking.ChildSchemaItems = new System.Collections.ObjectModel.Collection<SchemaItem> { level, caveats };
            var schema = new Schema { Name = "Target", NamespaceUri = "urn:target", SchemaItems = new List<SchemaItem> { marking, level, caveats } };
            // The view lists no items, yet the lookups below still reach Marking.Level through it.
            schema.SchemaViews = new List<SchemaView> { new SchemaView { Name = "Main", IsDefault = true, IncludeUnreferencedSchemaItems = true } };
            schema.PrepareForUse();
            return schema.SafeDefaultView;
        }

        [Fact]
        public void SchemaLookupsFindItemsByNameAndViewNodesByPath()
        {
            var view = TargetView();

            Assert.Equal("Level", view.Schema.FindSchemaItem("Level").Name);
            // Item lookup by name is case-sensitive.
            Assert.Null(view.Schema.FindSchemaItem("level"));
            Assert.Equal("Level", view.Find("Marking.Level").SchemaItem.Name);
            // The view finds nodes only by their full path, so a bare child name is not found.
            Assert.Null(view.Find("Level"));
        }

        [Fact]
        public void MappingTransformMovesValuesBetweenNamespaces()
        {
            var mappings = new List<SchemaFieldValueMapping>
            {
                new SchemaFieldValueMapping { Index = 1, FromNamespace = "urn:legacy", FromPath = "Class", FromValue = "S", ToPath = "Marking.Level", ToValue = "Secret" },
                new SchemaFieldValueMapping { Index = 2, FromNamespace = "urn:legacy", FromPath = "Caveat", FromValue = "*", ToPath = "Marking.Caveats", ToValue = "*" }
            };
            var transform = new MetadataMappingTransform(mappings, TargetView());
            var legacy = new SerializableMetadata { Namespace = "urn:legacy" };
            legacy.SetValues("Class", "S");
            legacy.SetValues("Caveat", "A", "B");
            legacy.SetValues("Unmapped", "x");

            var target = transform.TransformFrom(legacy);

            Assert.Equal("urn:target", target.Namespace);
            Assert.Equal(new object[] { "Secret" }, target.GetValues("Marking.Level"));
            Assert.Equal(new object[] { "A", "B" }, target.GetValues("Marking.Caveats"));
            // A property that no mapping names is dropped.
            Assert.Null(target.GetValues("Unmapped"));

            // The same mappings run in reverse to rebuild the legacy values.
            var back = transform.TransformTo(target, "urn:legacy");
            Assert.Equal(new object[] { "S" }, back.GetValues("Class"));
        }
    }
}

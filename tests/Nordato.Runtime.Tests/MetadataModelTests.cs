/*
 * Tests the metadata container and its fields against a small test schema with a required
 * Classification field, limited to three listed values, and a free-text Comment field. Loading and
 * exporting serialized metadata, edits that apply only on commit, required-field obligations,
 * caption lookup, pruning of disabled items and values, date matching and the favorites XML round
 * trip are all covered. Tests that add schema items call PrepareForUse afterwards, before a view
 * or container is built from the schema.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Runtime.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.MetadataSystem.Favorites;
using Xunit;

namespace Nordato.Runtime.Tests
{
    public class MetadataModelTests
    {
        /// <summary>
        /// Builds a container on the default view of a newly created test schema, so no state
        /// carries over between tests.
        /// </summary>
        private static MetadataContainer NewContainer()
        {
            return new MetadataContainer(TestSchema.Create().SafeDefaultView);
        }

        /// <summary>
        /// Wraps one Classification value in the serialized form that Load accepts, under the test
        /// schema's namespace.
        /// </summary>
        private static SerializableMetadata Metadata(string classification)
        {
            var metadata = new SerializableMetadata { Namespace = TestSchema.NamespaceUri };
            metadata.Properties.Add(new SerializableMetadataProperty("Classification", new SerializableMetadataValue(classification)));
            return metadata;
        }

        [Fact]
        public void Container_LoadsMetadataIntoItsFields()
        {
            var container = NewContainer();

            // Loading sets WasLoaded and copies the value into the field with the same name.
            container.Load(Metadata("Confidential"));

            Assert.True(container.WasLoaded);
            Assert.Equal("Confidential", container.GetValue("Classification"));
        }

        [Fact]
        public void Container_ExportsTheSelectedValuesUnderTheSchemaNamespace()
        {
            var container = NewContainer();
            container.SetValue("Classification", "Internal");

            // Export gives back the serialized form, tagged with the schema namespace, holding one
            // value for Classification.
            var exported = container.Export();

            Assert.Equal(TestSchema.NamespaceUri, exported.Namespace);
            var property = exported.Properties.Single(p => p.Name == "Classification");
            Assert.Equal("Internal", property.Values.Single().Value);
        }

        [Fact]
        public void Edit_IsAppliedOnCommitOnly()
        {
            var container = NewContainer();
            container.SetValue("Classification", "Public");

            // StartEdit gives a request with its own container; changes there stay out of the
            // original until Commit, and the using block disposes the edit either way.
            using (var edit = container.StartEdit())
            {
                edit.Request.Container.SetValue("Classification", "Confidential");
                Assert.Equal("Public", container.GetValue("Classification"));
                edit.Commit();
            }

            Assert.Equal("Confidential", container.GetValue("Classification"));

            using (var edit = container.StartEdit())
            {
                edit.Request.Container.SetValue("Classification", "Internal");
                // Cancel drops the edit, so the value committed earlier stays.
                edit.Cancel();
            }

            Assert.Equal("Confidential", container.GetValue("Classification"));
        }

        [Fact]
        public void RequiredFieldWithoutValue_IsAnObligationUntilSet()
        {
            var container = NewContainer();

            // With no value set, the required field shows up both as the error flag and as an
            // obligation of severity Prevent.
            Assert.True(container.HasRequiredFieldError);
            Assert.Contains(container.Obligations, o => o is FieldValueIsRequiredObjection && o.Severity == ObligationSeverity.Prevent);

            container.SetValue("Classification", "Public");

            Assert.False(container.HasRequiredFieldError);
        }

        [Fact]
        public void Field_AcceptsOnlyItsListedValuesUnlessUnknownValuesAreAllowed()
        {
            var container = NewContainer();
            var classification = container.Field("Classification");
            var comment = container.Field("Comment");

            // A value outside the list leaves Classification null, while Comment takes any text.
            classification.Value = "Secret";
            comment.Value = "free text";

            Assert.Null(classification.Value);
            Assert.Equal("free text", comment.Value);
            // Any null entries in FieldValues are filtered out before comparing with the three
            // listed values.
            Assert.Equal(new[] { "Public", "Internal", "Confidential" }, classification.FieldValues.Select(v => v.Value).Where(v => v != null).ToArray());
        }

        [Fact]
        public void CaptionSets_ComeFromTheSchemaLabelSetsOrTheUserCaption()
        {
            var container = NewContainer();
            container.SetValue("Classification", "Confidential");
            var value = container.Field("Classification").FieldValue;

            // The key with spaces and lower case still finds the caption, while "Long" gives null
            // rather than throwing; an UnknownValueCaptionSet returns the typed text for any set
            // name.
            Assert.Equal("C", value.Captions[" short "].DefaultValue);
            Assert.Null(value.Captions["Long"]);
            Assert.Equal("typed", new UnknownValueCaptionSet("typed")["any"].DefaultValue);
        }

        [Fact]
        public void RemoveDisabledFieldsAndValues_GoesOnPastADisabledNode()
        {
            // Adds a disabled child item named Detail, and the later check on Level shows that
            // pruning carries on past this disabled node.
            var schema = TestSchema.Create(item => item.ChildSchemaItems = new Collection<SchemaItem> { new SchemaItem(true) { Name = "Detail", ItemType = ItemType.String, IsEnabled = false } });
            var values = new SchemaValueSet(true) { Name = "Levels", SchemaValues = new List<SchemaValue>() };
            foreach (var level in new[] { "Low", "High" })
            {
                // Low is disabled and High enabled, and both are visible, so only the enabled flag
                // decides which value survives.
                values.SchemaValues.Add(new SchemaValue(true) { Value = level, ValueType = ItemType.String, IsEnabled = level == "High", IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId });
            }

            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Level", Index = 2, ItemType = ItemType.String, IsEnabled = true, IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId });
            // PrepareForUse runs after the additions, so the default view includes the new Level
            // item.
            schema.PrepareForUse();
            var view = schema.SafeDefaultView;

            // Pruning changes the view's schema items in place, so the Level node's value set must
            // keep only High.
            MetadataService.RemoveDisabledFieldsAndValues(view);

            var levelNode = view.SchemaViewNodes.Single(n => n.SchemaItem.Name == "Level");
            Assert.Equal(new[] { "High" }, levelNode.SchemaItem.SchemaValueSet.SchemaValues.Select(v => v.Value).ToArray());
        }

        [Fact]
        public void DateField_MatchesADateOnlyWithTheSameDate()
        {
            var schema = TestSchema.Create();
            // AllowUnknownValues lets the date field take any value, since its value set is an
            // empty list.
            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Due", Index = 2, ItemType = ItemType.Date, IsEnabled = true, IsVisible = true, AllowUnknownValues = true, SchemaValueSet = new SchemaValueSet(true) { SchemaValues = new List<SchemaValue>() } });
            schema.PrepareForUse();
            var due = (DateField)new MetadataContainer(schema.SafeDefaultView).Field("Due");
            var march = new DateTime(2024, 3, 5);

            // ValuesMatch compares whole dates; ValuesMatchWithoutDate also matches a string made
            // of the field name, a comma and a date against the bare field name in another case.
            Assert.True(due.ValuesMatch(march, new DateTime(2024, 3, 5)));
            Assert.False(due.ValuesMatch(march, new DateTime(2024, 4, 1)));
            Assert.True(due.ValuesMatchWithoutDate(march, new DateTime(2024, 3, 5)));
            Assert.False(due.ValuesMatchWithoutDate(march, new DateTime(2024, 4, 1)));
            Assert.True(due.ValuesMatchWithoutDate("Due,2024-03-05", "due"));
        }

        [Fact]
        public void Favorites_AreSerializedAndReadBack()
        {
            var favorites = new FavoritesCollection();
            var favorite = new Favorite { Caption = "Usual", FieldValues = new ObservableCollection<FieldPathAndValue> { new FieldPathAndValue { Path = "Classification", ValueAsText = "Internal", ValueAsCaptions = "I" } } };
            favorites.Add(favorite);

            // Round-trips through ToXmlString and FromXmlString, and the Id must survive rather
            // than be regenerated on read.
            var read = FavoritesXmlSerializer.FromXmlString(FavoritesXmlSerializer.ToXmlString(favorites));

            var readFavorite = Assert.Single(read);
            Assert.Equal("Usual", readFavorite.Caption);
            Assert.Equal(favorite.Id, readFavorite.Id);
            var pair = Assert.Single(readFavorite.FieldValues);
            // Path is compared through ToString, since after reading it is not held as a plain
            // string.
            Assert.Equal("Classification", pair.Path.ToString());
            Assert.Equal("Internal", pair.ValueAsText);
            Assert.Equal("I", pair.ValueAsCaptions);
        }
    }
}

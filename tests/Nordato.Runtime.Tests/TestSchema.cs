using System;
using System.Collections.Generic;
using Nordato.Domain.Types;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Runtime.Tests
{
    /// <summary>
    /// A small schema built in code: a required Classification field with three values, each with
    /// a label in the "Short" label set, and an optional free-text Comment field.
    /// </summary>
    internal static class TestSchema
    {
        public const string NamespaceUri = "http://tests.local/metadata";

        public static Schema Create(Action<SchemaItem> adjustClassification = null)
        {
            var schema = new Schema { SchemaId = Guid.NewGuid(), Name = "Tests", NamespaceUri = NamespaceUri, NamespacePrefix = "t", IsDefault = true };
            var values = new SchemaValueSet(true) { Name = "Classifications", SchemaValues = new List<SchemaValue>() };
            var labels = new LabelSet { Name = "Short", SchemaValueLabels = new List<SchemaValueLabel>() };
            foreach (var caption in new[] { "Public", "Internal", "Confidential" })
            {
                // Index and Rank follow the order of addition: 0, 1 and 2 for Public, Internal and
                // Confidential.
                var value = new SchemaValue(true) { Value = caption, ValueType = ItemType.String, Index = values.SchemaValues.Count, Rank = values.SchemaValues.Count, IsEnabled = true, IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId };
                values.SchemaValues.Add(value);
                // Each label is the caption's first letter: "P", "I" and "C".
                labels.SchemaValueLabels.Add(new SchemaValueLabel { SchemaValueId = value.SchemaValueId, LabelMultilingual = new Multilingual { DefaultValue = caption.Substring(0, 1) } });
            }

            schema.SchemaValueSets.Add(values);
            schema.LabelSets.Add(labels);
            var classification = new SchemaItem(true) { Name = "Classification", Index = 0, ItemType = ItemType.String, IsEnabled = true, IsVisible = true, IsRequired = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId };
            // The adjustment runs before the item is added and before PrepareForUse, so
            // preparation sees the changed item.
            adjustClassification?.Invoke(classification);
            schema.SchemaItems.Add(classification);
            // Comment has an empty value set and allows unknown values.
            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Comment", Index = 1, ItemType = ItemType.Text, IsEnabled = true, IsVisible = true, AllowUnknownValues = true, SchemaValueSet = new SchemaValueSet(true) { SchemaValues = new List<SchemaValue>() } });
            // This runs last, after every item, value set and label set is in place.
            schema.PrepareForUse();
            return schema;
        }
    }
}

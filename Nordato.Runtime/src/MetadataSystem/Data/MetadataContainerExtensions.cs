/*
 * Adds conversions for a metadata container. ToPolicyRequestProperties streams the container
 * through MetadataContainerXamlReader into a policy property writer, and ExtractFavorite copies
 * each field's path, caption and value into a Favorite. ApplyFavorite writes those text values
 * back by path, and FieldsRecursive lists a field's descendants depth first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xaml;

using Nordato.Domain.Types;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.MetadataSystem.Favorites;

namespace Nordato.Runtime.MetadataSystem.Data
{
    public static class MetadataContainerExtensions
    {
        /// <summary>
        /// Converts a metadata container instance to policy request properties.
        /// </summary>
        /// <returns>A PolicyRequestProperty instance. This instance can be serialized using the methods of <see cref="PolicyRequestProperty"/>.</returns>
        public static PolicyRequestProperty ToPolicyRequestProperties(this MetadataContainer metadata, string rootNodeName = null)
        {
            var writer = new Domain.Types.Policy.PolicyRequestPropertyWriter(rootNodeName ?? "metadata");
            // XamlServices.Transform pulls every node from the reader and pushes it into the
            // writer, so the writer's Result is complete once Transform returns.
            XamlServices.Transform(new MetadataContainerXamlReader(metadata), writer);

            return writer.Result;
        }

        public static Favorite ExtractFavorite(this MetadataContainer instance)
        {
            var favorite = new Favorite();

            // All is used only to visit each field; the lambda always returns true, so no field is
            // skipped.
            instance.FieldsRecursive.All(field =>
            {
                var fieldValue = field.ValueAsText;
                var fieldCaption = field.ValueAsCaptions;

                // Hidden fields are stored with an empty value and caption, so the favorite does
                // not keep their content.
                if (!field.IsVisible)
                {
                    fieldValue = string.Empty;
                    fieldCaption = string.Empty;
                }

                var dateField = field as DateField;

                // Date fields that have a value list store the selected raw value instead of its
                // text, combined with the typed date when typing is allowed, and use that same
                // string as the caption.
                if (dateField != null && field.HasAvailableValues)
                {
                    fieldValue = field.FieldValue != null ? (string)field.FieldValue.Value : string.Empty;

                    if (field.AllowTypeIn)
                    {
                        fieldValue = DateField.Combine(fieldValue, dateField.DateValue);
                    }
                    fieldCaption = fieldValue;
                }

                favorite.FieldValues.Add(new FieldPathAndValue
                {
                    Path = field.Path,
                    Caption = field.Caption,
                    ValueAsText = fieldValue,
                    ValueAsCaptions = fieldCaption
                });
                return true;
            });

            return favorite;
        }

        /// <summary>
        /// Only ValueAsText is restored; paths that no longer resolve to a field are skipped
        /// without error.
        /// </summary>
        public static void ApplyFavorite(this MetadataContainer instance, Favorite favorite)
        {
            foreach (var fv in favorite.FieldValues)
            {
                Field field;
                if (instance.TryFindField(fv.Path, out field) && field != null)
                {
                    field.ValueAsText = fv.ValueAsText;
                }
            }
        }

        /// <summary>
        /// Pre-order traversal: each child is yielded before its own children, and a null field
        /// yields nothing.
        /// </summary>
        public static IEnumerable<Field> FieldsRecursive(this Field instance)
        {
            if (instance != null)
            {
                foreach (var field in instance.Fields)
                {
                    yield return field;

                    foreach (var childField in field.FieldsRecursive())
                    {
                        yield return childField;
                    }
                }
            }
        }
    }
}

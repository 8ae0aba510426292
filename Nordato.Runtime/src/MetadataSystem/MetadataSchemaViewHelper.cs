/*
 * Picks one schema view from a configuration, either the one with the requested id or the default
 * view of the default schema, and returns a prepared deep copy so the configuration's own objects
 * are left unmodified. Preparation runs in a fixed order: ApplyValueDisablingRules flags values
 * and items as disabled, the optional value set provider applies its settings, and
 * RemoveDisabledFieldsAndValues then acts on those flags. Null is returned when no view qualifies.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataSystem.Data.SchemaSources;

namespace Nordato.Runtime.MetadataSystem
{
    public class MetadataSchemaViewHelper
    {
        /// <summary>
        /// Optional; when null, GetSchemaView skips the value provider step.
        /// </summary>
        private readonly IValueSetProvider valueSetProvider;

        public MetadataSchemaViewHelper(IValueSetProvider valueSetProvider = null)
        {
            this.valueSetProvider = valueSetProvider;
        }

        public SchemaView GetSchemaView(TmiConfiguration configuration, Guid? viewId = null, bool fallbackToDefault = true, System.Globalization.CultureInfo culture = null)
        {
            SchemaView result = null;
            SchemaView defaultSchemaView = null;

            // Null and Guid.Empty both mean no id was requested: Guid.Empty equals itself and maps
            // to null, and a null viewId stays null.
            Guid? theViewId = !viewId.Equals(Guid.Empty) ? viewId : (Guid?)null;

            if (configuration != null && configuration.Schemas != null)
            {
                // Determine desired view id, look for default view
                foreach (Schema schema in configuration.Schemas)
                {
                    // With an id requested, views are scanned until a match, so defaultSchemaView
                    // ends as the last default view seen; without an id, the first default view in
                    // a default schema ends the search.
                    foreach (SchemaView schemaView in schema.SchemaViews)
                    {
                        if (schema.IsDefault && schemaView.IsDefault)
                        {
                            defaultSchemaView = schemaView;
                        }

                        if (theViewId.HasValue)
                        {
                            if (schemaView.SchemaViewId.Equals(theViewId.Value))
                            {
                                result = schemaView;
                                break;
                            }
                        }
                        else if (defaultSchemaView is object)
                        {
                            result = defaultSchemaView;
                            break;
                        }
                    }

                    // Leaves the outer loop too once the inner one has set result.
                    if (result is object)
                    {
                        break;
                    }
                }
            }

            // fallbackToDefault only matters when an id was requested, since without an id the
            // loop already picks the default view. Example: missing id X with fallback false gives
            // null and a warning; with fallback true it gives the default view.
            if (result is null)
            {
                // Specified view not found
                if (defaultSchemaView is object && fallbackToDefault)
                {
                    // Use the default view if we couldn't find it
                    result = defaultSchemaView;

                    if (theViewId.HasValue)
                    {
                        Logs.Metadata.DebugFormat("Could not find schema view with ID {0}, using default instead.", theViewId.Value);
                    }
                }
                else if (theViewId.HasValue)
                {
                    Logs.Metadata.WarnFormat("Could not find schema view with ID {0}.", theViewId.Value);
                }
                else
                {
                    Logs.Metadata.Warn("Could not find a default schema view.");
                }
            }

            if (result is object)
            {
                // Works on a copy because the following steps change IsEnabled, IsRequired and
                // value collections in place.
                result = DeepCopy(result);
                ApplyValueDisablingRules(result);

                if (valueSetProvider is object)
                {
                    ValueSetProviderSettingsApplicator.ApplyValueProviderSettings(valueSetProvider, result);
                }

                RemoveDisabledFieldsAndValues(result);
            }

            return result;
        }

        /// <summary>
        /// Applies the value disabling rules.
        /// Does not filter any values from view items.
        /// </summary>
        /// <param name="view"></param>
        internal static void ApplyValueDisablingRules(SchemaView view)
        {
            var viewItems = view.SchemaViewItems.ToArray();
            foreach (SchemaViewItem svi in viewItems)
            {
                SchemaValueSet svs = svi.SchemaItem.SchemaValueSet;
                // Only items whose value set exists, is non-empty and has at least one disabled
                // entry are touched; values are matched by SchemaValueId.
                if (svs is object && svs.SchemaValues.Count > 0 && svi.SafeDisabledValues.Count > 0)
                {
                    Guid[] disabledValueIds = svi.SafeDisabledValues.Select(item => item.SchemaValueId).ToArray();
                    var schemaValues = svs.SchemaValues.ToArray();

                    foreach (SchemaValue schemaValue in schemaValues)
                    {
                        if (disabledValueIds.Contains(schemaValue.SchemaValueId))
                        {
                            // Disable the value
                            schemaValue.IsEnabled = false;
                        }
                    }

                    //if nothing left, disable schema view item
                    if (!svs.SchemaValues.Any(n => n.IsEnabled))
                    {
                        // A null AllowUnknownValues counts as false. Example: values A and B both
                        // listed as disabled with AllowUnknownValues null disables both the view
                        // item and its schema item; with true, the item stays enabled with no
                        // enabled values.
                        bool allowUnknownValues = svi.SchemaItem.AllowUnknownValues ?? false;
                        if (!allowUnknownValues)
                        {
                            svi.IsEnabled = false;
                            svi.SchemaItem.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes disabled schema view node fields, values, and alternate values from the view.
        /// Also removes empty schema view items
        /// </summary>
        /// <param name="view">The view.</param>
        internal static void RemoveDisabledFieldsAndValues(SchemaView view)
        {
            // Walks the nodes produced by Recurse over SchemaViewNodes and their Nodes; a node
            // with a disabled schema item disables the matching view item and its values are left
            // alone.
            foreach (SchemaViewNode node in view.SchemaViewNodes.Recurse(n => n.Nodes))
            {
                if (!node.SchemaItem.IsEnabled)
                {
                    // Remove viewnode
                    DisableViewNode(view, node);
                    // Skips the rest of this node; the walk goes on with the following nodes.
                    continue;
                }

                SchemaValueSet svs = node.SchemaItem.SchemaValueSet;
                System.Collections.Generic.List<SchemaValue> filteredSchemaValues = null;
                if (svs is object)
                {
                    filteredSchemaValues = node.SchemaItem.SchemaValueSet.SchemaValues.Where((SchemaValue sv) => sv.AlternateOf is null).ToList();
                }

                // Removal only runs when at least one non-alternate value exists; a set holding
                // only alternates keeps them.
                if (filteredSchemaValues != null && filteredSchemaValues.Count > 0)
                {
                    // Remove disabled values
                    // Remove alternates
                    foreach (SchemaValue schemaValue in svs.SchemaValues.ToArray())
                    {
                        if (!schemaValue.IsEnabled || schemaValue.AlternateOf is object)
                        {
                            svs.SchemaValues.Remove(schemaValue);
                        }
                    }

                    // Every value left after removal is enabled, so this is true only when the set
                    // is now empty. Example: enabled A, its alternate A2 and disabled B leave just
                    // A; if A were disabled too, the item becomes required unless
                    // AllowUnknownValues is true.
                    if (!svs.SchemaValues.Any(n => n.IsEnabled))
                    {
                        //if there are no more values
                        //if schema view node does not have allow unknown values set, make it required
                        bool allowUnknownValues = node.SchemaItem.AllowUnknownValues ?? false;
                        if (!allowUnknownValues)
                        {
                            node.SchemaItem.IsRequired = true;
                        }
                    }
                }
            }

            // Clear cached nodes
            view.ClearNodeCache();
        }

        /// <summary>
        /// Matches the first view item sharing the node's SchemaItemId.
        /// </summary>
        private static void DisableViewNode(SchemaView view, SchemaViewNode viewNode)
        {
            // Find the associated view item
            SchemaViewItem associatedViewItem = view.SchemaViewItems.FirstOrDefault(n => n.SchemaItem.SchemaItemId == viewNode.SchemaItem.SchemaItemId);
            if (associatedViewItem is object)
            {
                // Disable the associated view item
                associatedViewItem.IsEnabled = false;
            }
            else
            {
                viewNode.SchemaItem.IsEnabled = false;
            }
        }

        private T DeepCopy<T>(T objectToCopy)
        {
            // preserveObjectReferences is true, so an object shared in the original, such as one
            // SchemaItem reached from both a view item and a node, stays a single object in the
            // copy and a flag set through one path is seen through the other.
            DataContractSerializer dcs = new DataContractSerializer(typeof(T), null as System.Collections.Generic.IEnumerable<Type>, Int32.MaxValue, false, true, null as IDataContractSurrogate);
            using (var stream = new MemoryStream())
            {
                dcs.WriteObject(stream, objectToCopy);
                stream.Position = 0;
                return (T)dcs.ReadObject(stream);
            }
        }
    }
}

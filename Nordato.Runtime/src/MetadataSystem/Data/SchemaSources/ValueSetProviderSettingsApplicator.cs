/*
 * Fills schema items' value lists from value set providers. For each item with source settings,
 * ApplyValueProviderSettings asks the provider for a value set, records a null result or an
 * exception as the settings' RuntimeError, and substitutes an empty set in that case. It then
 * merges the provider values into the item's schema values. The merge disables values that are
 * alternates of others and values whose alternates match no provider value. When unmapped values
 * are allowed, it appends each unmatched provider value as a new schema value numbered after the
 * existing ones. A failed merge clears the item's values, marks it required and records the error.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Domain.Types.Extensions;
using Guid = System.Guid;
using Nordato.Runtime.Logging;

namespace Nordato.Runtime.MetadataSystem.Data.SchemaSources
{
    /// <summary>
    /// Utility class to apply value set providers to a SchemaValue set.
    /// </summary>
    internal static class ValueSetProviderSettingsApplicator
    {
        /// <summary>
        /// Applies the provider to the schema item of each node in the view in turn; a provider or
        /// merge failure on one item is recorded on that item and does not stop the loop.
        /// </summary>
        public static void ApplyValueProviderSettings(IValueSetProvider valueSetProvider, SchemaView schemaView)
        {
            foreach (var schemaViewNode in schemaView.SchemaViewNodes)
            {
                SchemaItem schemaItem = schemaViewNode.SchemaItem;
                ApplyValueProviderSettings(valueSetProvider, schemaItem);
            }
        }

        public static void ApplyValueProviderSettings(IValueSetProvider valueSetProvider, SchemaItem schemaItem)
        {
            schemaItem.CheckNotNull("schemaItem");
            // Items without a value set or without source settings are left unchanged.
            if (schemaItem.SchemaValueSet != null && schemaItem.SchemaValueSet.SourceSettings != null)
            {
                SchemaValueSetProviderParameter parameter = schemaItem.SchemaValueSet.SourceSettings;

                ProviderValueSet returnedValueSet = null;

                try
                {
                    returnedValueSet = valueSetProvider.GetValueSet(parameter.ValueSetProviderId, parameter.NameValuePairs);
                    if (returnedValueSet == null)
                    {
                        //not a runtime excpetion. we catch it here to present it as an internal error.
                        schemaItem.SchemaValueSet.SourceSettings.RuntimeError = new NullReferenceException("Value set provider failed to return a value set.");
                    }
                }
                catch (Exception ex)
                {
                    //if the value set provider throws an error it will be displayed as a warning to the user
                    Logs.Metadata.Error(ex);
                    schemaItem.SchemaValueSet.SourceSettings.RuntimeError = ex;
                }

                // The empty substitute still goes through the merge below, so with no provider
                // values, each schema value that has alternates ends up disabled.
                if (returnedValueSet == null)
                {
                    //build an empty value set since there is an error
                    returnedValueSet = new ProviderValueSet
                                           {
                                               Expires = DateTime.Now,
                                               Values = new List<ProviderValue>(),
                                               ValueType = schemaItem.ItemType
                                           };
                }

                try
                {
                    ApplyValueProviderSettingForProviderValueList(schemaItem, returnedValueSet, parameter.AllowUnmappedValuesFromProvider);
                }
                catch (Exception ex)
                {
                    //in case of a valueset processing error we display it as a warning to the user and proceed with the empty value set
                    Logs.Metadata.Error(ex);
                    // Clearing also drops any values the merge had already appended before it
                    // failed.
                    schemaItem.SchemaValueSet.SchemaValues.Clear();
                    schemaItem.IsRequired = true;
                    schemaItem.SchemaValueSet.SourceSettings.RuntimeError = ex;
                }
            }
        }

        /// <summary>
        /// Works in place on the item's SchemaValues list; provider values matched through
        /// alternates are collected so they are not appended again as unmapped values.
        /// </summary>
        internal static void ApplyValueProviderSettingForProviderValueList(SchemaItem schemaItem, ProviderValueSet providerValueSet, bool addUnmappedValues)
        {
            List<SchemaValue> schemaValues = schemaItem.SchemaValueSet.SchemaValues;
            List<ProviderValue> originalProviderValues = providerValueSet.Values;

            var usedProviderValues = new List<ProviderValue>();

            // Values with neither AlternateOf nor alternates stay unchanged, whatever the provider
            // returns.
            foreach (SchemaValue schemaValue in schemaValues)
            {
                if (schemaValue.AlternateOf != null)
                {
                    //These values will be disabled, since the schemaview does not seem to be able to handle such structures.
                    schemaValue.IsEnabled = false;
                    continue;
                }

                if (schemaValue.AlternateValues != null && schemaValue.AlternateValues.Count > 0)
                {
                    if (!MatchesAny(schemaItem.ItemType, schemaValue, originalProviderValues, ref usedProviderValues))
                    {
                        schemaValue.IsEnabled = false;
                    }
                    continue;
                }
            }

            // Removal waits until after the loop, since changing the list inside the foreach would
            // throw; the values disabled first in that loop are the ones removed here.
            schemaValues.RemoveAll(value => value.AlternateOf != null);

            if (addUnmappedValues)
            {
                // Counters start from the highest Index and Rank among the remaining values, or 0
                // for an empty list. Example: a highest index of 4 and rank of 7 give the first
                // appended value index 5 and rank 8, and the next one 6 and 9.
                int indexCounter = 0;
                int rankCounter = 0;
                foreach (var schemaValue in schemaValues)
                {
                    indexCounter = Math.Max(indexCounter, schemaValue.Index);
                    rankCounter = Math.Max(rankCounter, schemaValue.Rank);
                }

                // Except returns distinct elements, so equal provider values are appended only
                // once.
                foreach (ProviderValue providerValue in originalProviderValues.Except(usedProviderValues))
                {
                    indexCounter++;
                    rankCounter++;

                    var schemaValue = new SchemaValue
                                          {
                                              SchemaValueId = Guid.NewGuid(),
                                              IsEnabled = true,
                                              IsVisible = true,
                                              Value = providerValue.ValueAsText,
                                              ValueType = schemaItem.ItemType,
                                              Index = indexCounter,
                                              Rank = rankCounter
                                          };

                    if (providerValueSet.HasCaptions && providerValue.Caption != null)
                    {
                        schemaValue.CaptionMultilingual = new Nordato.Domain.Types.Multilingual { DefaultValue = providerValue.Caption };
                    }
                    //NOTE! by adding this code the union policy "union first" has no effect, since all provider values will allways overrite the base policy. 
                    if (providerValueSet.HasRanks)
                    {
                        // Provider ranks and indexes replace the counter values when the set
                        // supplies them, but the counters keep advancing either way.
                        schemaValue.Rank = providerValue.Rank;
                    }
                    if (providerValueSet.HasIndexes)
                    {
                        schemaValue.Index = providerValue.Index;
                    }

                    if (!schemaValues.Contains(schemaValue))
                    {
                        schemaValues.Add(schemaValue);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first provider value whose text equals any alternate under the item
        /// type's comparison, and records only that provider value as used. Example: with
        /// alternates "x" and "y" and provider values "y" then "x", only "y" is recorded, so "x"
        /// can still be appended as unmapped unless another schema value matches it.
        /// </summary>
        private static bool MatchesAny(ItemType itemType, SchemaValue schemaValue, List<ProviderValue> providerValues, ref List<ProviderValue> usedProviderValues)
        {
            foreach (ProviderValue pv in providerValues)
            {
                if (schemaValue.AlternateValues.Any(alternate => itemType.AreValuesEqual(pv.ValueAsText, alternate.Value)))
                {
                    usedProviderValues.Add(pv);
                    return true;
                }
            }
            return false;
        }
    }
}

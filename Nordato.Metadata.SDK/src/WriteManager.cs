/*
 * Writes one set of metadata to many file targets through licensed plugins and returns one result
 * item per target. The public WriteMetadata expands the request into local files, turning
 * non-local or missing targets into RequestError results, filters plugins by license once, then
 * handles the files in parallel. For each file, the plugins that match its extension are sorted by
 * write priority and run one after another. Each plugin's outcome becomes a detailed result, and
 * the file's Status becomes Success once any plugin succeeds. Plugin selection, licensing and
 * custom settings come from static helpers on ReadManager.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nordato.Domain.Client;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Common.Template.Plugins;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.MetadataSystem.Transforms;
using Nordato.Metadata.SDK.Types;
using Nordato.Plugin.Interface;
using Nordato.Plugin.Interface.Logger;

namespace Nordato.Metadata.SDK
{
    /// <summary>
    /// Holds no instance fields, only the static logger, so one instance can serve concurrent calls
    /// without shared mutable state of its own.
    /// </summary>
    internal class WriteManager
    {
        /// <summary>
        /// Used only to record plugins skipped because writing is disabled; those plugins get no
        /// entry in the detailed results.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WriteManager));

        /// <summary>
        /// Results come back in no fixed order: rejected targets are added first by
        /// GetValidTargets, then the per-file results in whatever order the parallel loop finishes.
        /// An empty target collection yields an empty list.
        /// </summary>
        public List<WriteMetadataResultItem> WriteMetadata(
            WriteMetadataRequest request,
            SerializableMetadata metadata,
            TmsConfigurationCollection config,
            IPluginCache pluginCache,
            Schema schema)
        {
            // A BlockingCollection accepts concurrent Add calls from the parallel workers, which a
            // plain List does not.
            var results = new BlockingCollection<WriteMetadataResultItem>();
            // GetValidTargets adds RequestError items directly to results, so rejected targets are
            // reported even though they are never written.
            List<IMetadataTarget> filledTargets = GetValidTargets(request, results);
            // The license filter runs once per request instead of once per file, and ToArray gives
            // every worker the same array.
            var allPlugins = ReadManager.FilterLicensedPlugins(config.PluginSettings, config.License).ToArray();
            // All workers share metadata, config, pluginCache and schema. Reassigning metadata
            // inside Write changes only that call's parameter.
            Parallel.ForEach(filledTargets, path =>
            {
                var result = WriteMetadata(path, metadata, config, pluginCache, allPlugins, schema);
                // Without Verbose, the per-plugin details are dropped, leaving only the file-level
                // Status, Messages and ErrorMessage.
                if (!request.Options.Verbose)
                {
                    result.PluginDetailedResults = null;
                }
                results.Add(result);
            });
            return results.ToList();
        }

        /// <summary>
        /// Handles a single file. It separates two failures: no plugin matches the extension, and
        /// plugins matched but none of them succeeded.
        /// </summary>
        private WriteMetadataResultItem WriteMetadata(
            IMetadataTarget metadataTarget,
            SerializableMetadata metadata,
            TmsConfigurationCollection config,
            IPluginCache pluginCache,
            IEnumerable<PluginRuntimeSetting> licensedPlugins,
            Schema schema)
        {
            var result = new WriteMetadataResultItem {Target = metadataTarget};
            // Added before any check, so every result, failed ones included, names its file.
            result.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Info, Message = "Writing metadata for file '" + metadataTarget.GetFileName() + "'." });

            var fileExtension = metadataTarget.GetExtension();

            // Each entry pairs an adapter with its plugin information and runtime setting. Only
            // plugins registered for this extension remain.
            var validPlugins = ReadManager.GetPluginsForFileExtension(licensedPlugins, config, pluginCache, fileExtension);

            // This early return leaves PluginDetailedResults unset, and Status is set here because
            // Write never ran.
            if (validPlugins.Count == 0)
            {
                string message = "No plugins are available to write this metadata.";
                result.Status = WriteMetadataResultItem.StatusCode.PluginError;
                result.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Error, Message = message});
                result.ErrorMessage = message;
                return result;
            }

            Write(metadataTarget, config, metadata, validPlugins, result, schema);
            // Write leaves Status at PluginError when no plugin returned Success, whether the
            // plugins lacked settings, were disabled, failed or threw. The generic message is
            // added on top of the per-plugin details.
            if (result.Status == WriteMetadataResultItem.StatusCode.PluginError)
            {
                string message = "No plugins are available or enabled to write this metadata.";
                result.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Error, Message = message });                
                result.ErrorMessage = message;
                return result;                
            }
            return result;
        }

        /// <summary>
        /// Status starts at PluginError and is only ever raised to Success, so a failing plugin
        /// after a successful one does not lower it. The loop has no early exit, so every
        /// write-enabled plugin writes the file, in priority order.
        /// </summary>
        private void Write(
            IMetadataTarget target,
            TmsConfigurationCollection config,
            SerializableMetadata metadata,
            IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>> plugins,
            WriteMetadataResultItem result,
            Schema schema)
        {
            result.Status = WriteMetadataResultItem.StatusCode.PluginError;
            var pluginResults = new List<WriteMetadataPluginResultItem>();
            // Sorted ascending, so plugins with lower WritePriority values write first.
            var sortedPluginsWithPriority = SortPluginsWithWritePriority(plugins);
            // Counts plugins that reached the adapter's Write call. Those with missing settings or
            // writing disabled are excluded, and so is a plugin that throws before the increment,
            // for example while its settings are built or its metadata is transformed.
            var pluginsEnabled = 0;

            foreach (var plugin in sortedPluginsWithPriority)
            {
                try
                {
                    var pluginRuntimeSetting = plugin.Item3;
                    // A plugin with no runtime setting is reported as a PluginError with
                    // Indeterminate previous metadata and does not count as enabled.
                    if (pluginRuntimeSetting == null)
                    {
                        pluginResults.Add(
                            new WriteMetadataPluginResultItem
                            {
                                PluginId = Guid.Parse(plugin.Item2.Guid),
                                PluginName = plugin.Item2.Name,
                                Result = PluginResultCode.PluginError,
                                Messages = { new MetadataMessage { Level = MetadataMessage.MessageLevel.Error, Message = " - Plugin '" + plugin.Item2.Name + "' skipped. Internal Error: No settings were found!"}},
                                PreviousMetadata = WriteMetadataPluginResultItem.ExistingMetadata.Indeterminate
                            });
                        continue;
                    }
                    // A disabled plugin leaves no detailed result, only this log line.
                    if (!pluginRuntimeSetting.WriteEnabled)
                    {
                        Logger.InfoFormat("Plugin '" + plugin.Item2.Name + "' skipped, the 'Write Enabled' is set to 'No' or it does not support writing in the Settings.");
                        continue;
                    }

                    // Builds the plugin's custom settings from its DataClass and the stored
                    // runtime setting values.
                    var customSettings = ReadManager.GetCustomSettings(plugin.Item2.DataClass, pluginRuntimeSetting.PluginRuntimeSettingValues);

                    // A transform runs only when the plugin declares a default namespace that
                    // differs case-insensitively from the metadata's. For example, a namespace
                    // "Xmp" against a plugin default of "xmp" does not transform.
                    if (!String.IsNullOrEmpty(plugin.Item2.DefaultNameSpace) && !metadata.Namespace.Equals(plugin.Item2.DefaultNameSpace, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var transform = new MetadataMappingTransform(schema.SchemaFieldValueMappings, schema.SafeDefaultView);
                        // Because metadata is reassigned, later plugins in this loop receive the
                        // transformed metadata instead of the caller's original.
                        metadata = transform.TransformTo(metadata, plugin.Item2.DefaultNameSpace);
                    }

                    // Built before the write, so every outcome's messages start with the plugin
                    // name and its priority.
                    var pluginMessage = new MetadataMessage { Level = MetadataMessage.MessageLevel.Info, Message = string.Format("Writing with plugin '{0}' (priority {1})", plugin.Item2.Name, pluginRuntimeSetting.Priority) };
                    
                    pluginsEnabled++;
                    // The adapter's ResultCode selects which result item is built below.
                    var pluginLog = plugin.Item1.Write(target, metadata, customSettings);
                    WriteMetadataPluginResultItem resultItem = null;

                    switch (pluginLog.Result)
                    {
                        case ResultCode.Success:
                            // HasExistingMetadata maps Yes to Yes and No to No. Any other value
                            // becomes Indeterminate.
                            resultItem = new WriteMetadataPluginResultItem
                                             {
                                                 PluginId = Guid.Parse(plugin.Item2.Guid),
                                                 PluginName = plugin.Item2.Name,
                                                 Result = PluginResultCode.Success,
                                                 Messages = { pluginMessage },
                                                 PreviousMetadata =
                                                     pluginLog.HasExistingMetadata ==
                                                     ExistingMetadata.Yes
                                                         ? WriteMetadataPluginResultItem.
                                                               ExistingMetadata.Yes
                                                         : pluginLog.HasExistingMetadata ==
                                                           ExistingMetadata.No
                                                               ? WriteMetadataPluginResultItem
                                                                     .ExistingMetadata.
                                                                     No
                                                               : WriteMetadataPluginResultItem
                                                                     .ExistingMetadata.
                                                                     Indeterminate
                                             };
                            // IsNativeAdapter changes only the wording of the message, full or
                            // partial/interop. The result code is the same either way.
                            if (plugin.Item2.IsNativeAdapter)
                            {
                                resultItem.Messages.Add(new MetadataMessage
                                                            {
                                                                Level = MetadataMessage.MessageLevel.Info,
                                                                Message =
                                                                    " - Plugin '" + plugin.Item2.Name + "' write success (full metadata)."
                                                            });
                            }
                            else
                            {
                                resultItem.Messages.Add(new MetadataMessage
                                                            {
                                                                Level = MetadataMessage.MessageLevel.Info,
                                                                Message =
                                                                    " - Plugin '" + plugin.Item2.Name + "' write success (partial/interop metadata)."
                                                            });
                            }
                            // Extra information overrides this plugin's Result and supplies its
                            // ErrorMessage. An EventId of 4023 gives PluginTimeOut, and any other
                            // EventId gives PluginSkipped.
                            if (pluginLog.HasExtraInformation != null && pluginLog.HasExtraInformation.IsInformationAvailable == ExtraResultInformation.ExtraInformationAvailable.Yes)
                            {
                                resultItem.Messages.Add(new MetadataMessage{Level = MetadataMessage.MessageLevel.Info, Message = pluginLog.HasExtraInformation.Details});
                                resultItem.ErrorMessage = pluginLog.HasExtraInformation.Details;
                                resultItem.Result = pluginLog.HasExtraInformation.EventId == 4023 ? PluginResultCode.PluginTimeOut : PluginResultCode.PluginSkipped;
                            }
                            // The file still counts as written even if the extra information above
                            // turned this plugin's own result into a timeout or skip.
                            result.Status = WriteMetadataResultItem.StatusCode.Success;
                            break;
                        // A failure leaves the file Status unchanged, so an earlier success still
                        // stands. Extra information overrides Result the same way as on success.
                        case ResultCode.Failure:
                            resultItem = new WriteMetadataPluginResultItem
                                        {
                                            PluginId = Guid.Parse(plugin.Item2.Guid),
                                            PluginName = plugin.Item2.Name,
                                            Result = PluginResultCode.PluginError,
                                            Messages = { pluginMessage, 
                                                        new MetadataMessage {Level = MetadataMessage.MessageLevel.Warning,Message = " - Plugin '" + plugin.Item2.Name + "' write failed."}},
                                            PreviousMetadata =
                                                WriteMetadataPluginResultItem.ExistingMetadata.Indeterminate
                                        };
                            if (pluginLog.HasExtraInformation != null && pluginLog.HasExtraInformation.IsInformationAvailable == ExtraResultInformation.ExtraInformationAvailable.Yes)
                            {
                                resultItem.Messages.Add(new MetadataMessage { Level = MetadataMessage.MessageLevel.Warning, Message = pluginLog.HasExtraInformation.Details });
                                resultItem.ErrorMessage = pluginLog.HasExtraInformation.Details;
                                resultItem.Result = pluginLog.HasExtraInformation.EventId == 4023 ? PluginResultCode.PluginTimeOut : PluginResultCode.PluginSkipped;
                            }
                            break;
                        // Reached for any ResultCode other than Success or Failure. The message is
                        // logged at Info level, not Warning.
                        default:
                            resultItem =
                                new WriteMetadataPluginResultItem
                                    {
                                        PluginId = Guid.Parse(plugin.Item2.Guid),
                                        PluginName =
                                            plugin.Item2
                                            .Name,
                                        Result =
                                            PluginResultCode
                                            .PluginError,
                                        Messages =
                                            {
                                                pluginMessage,new MetadataMessage
                                                          {
                                                              Level =
                                                                  MetadataMessage.MessageLevel.Info,
                                                              Message =
                                                                  " - Plugin '" +
                                                                  plugin.Item2.Name +
                                                                  "' write failed with no information."
                                                          }
                                            },
                                        PreviousMetadata =
                                            WriteMetadataPluginResultItem.
                                            ExistingMetadata.Indeterminate
                                    };
                            break;
                    }
                    // The plugin's own messages follow the header messages built above.
                    resultItem.Messages.AddRange(pluginLog.Messages);
                    pluginResults.Add(resultItem);
                }
                catch (Exception)
                {
                    // Plugin failed to write metadata, individual plugin failures will not abort the whole process.
                    pluginResults.Add(new WriteMetadataPluginResultItem
                                          {
                                              PluginId = Guid.Parse(plugin.Item2.Guid),
                                              PluginName = plugin.Item2.Name,
                                              Result = PluginResultCode.PluginError,
                                              Messages = { new MetadataMessage { Level = MetadataMessage.MessageLevel.Info, Message = " - Plugin '" + plugin.Item2.Name + "' failed with exception."}},
                                              PreviousMetadata = WriteMetadataPluginResultItem.ExistingMetadata.Indeterminate
                                          });                    
                }
            }
            // Assigned even when the list is empty, for example when every plugin was disabled.
            result.PluginDetailedResults = pluginResults;
            // For example, if both of two matched plugins have WriteEnabled set to false,
            // pluginsEnabled stays 0 and Status is PluginError.
            if (pluginsEnabled == 0)
            {
                result.Status = WriteMetadataResultItem.StatusCode.PluginError;
            }
        }

        /// <summary>
        /// Keeps properties whose value is not null and whose name matches a schema item name,
        /// ignoring case. Each property is checked against every schema field, so the cost grows
        /// with both counts. A property "Title" with a value is kept when the schema has "title"; a
        /// null-valued one is dropped.
        /// </summary>
        public SerializableMetadataProperty[] GetSerializableMetadataProperties(SerializableMetadata metadata, List<SchemaItem> schemaFields)
        {
            IEnumerable<SerializableMetadataProperty> serializableMetadataProperties =
                metadata.Properties.Where(p => !p.IsValueNull() && schemaFields.Any(p2 => String.Equals(p2.Name, p.Name, StringComparison.InvariantCultureIgnoreCase)));
            // The as-cast returns the sequence itself only when it is already an array. The Where
            // result is not, so ToArray builds a new array.
            return serializableMetadataProperties as SerializableMetadataProperty[] ?? serializableMetadataProperties.ToArray();
        }

        /// <summary>
        /// Pairs each plugin with its write priority and sorts on that priority. The returned
        /// sequence is lazy and is evaluated once, when Write enumerates it.
        /// </summary>
        private IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>> SortPluginsWithWritePriority(IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>> plugins)
        {
            var pluginsWithPriority = new List<KeyValuePair<int, Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>>>();
            var pluginSpecificationFactory = new PluginSpecificationFactory();

            foreach (var plugin in plugins)
            {
                // A null runtime setting has no specification here, so Write can report the
                // missing settings.
                PluginSpecification spec = plugin.Item3 != null ? pluginSpecificationFactory.GetPluginSpecification(plugin.Item3.PluginId) : null;
                // A plugin without a specification gets priority 0, which places it before any
                // plugin with a positive priority.
                var writePriority = spec != null ? spec.WritePriority: 0;
                pluginsWithPriority.Add(new KeyValuePair<int, Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>>(writePriority, plugin));
            }
            // Equal priorities are ordered by PluginId, so plugins with the same priority run in
            // the same order every time. The null-conditional operator lets entries without a
            // runtime setting be sorted instead of throwing.
            return pluginsWithPriority.OrderBy(pluginKeyValuePair => pluginKeyValuePair.Key).ThenBy(pluginKeyValuePair => pluginKeyValuePair.Value.Item3?.PluginId).Select(pluginKeyValuePair => pluginKeyValuePair.Value);
        }

        /// <summary>
        /// Splits the request's targets into files to write and rejected targets. Rejected targets
        /// are added straight to the shared results with RequestError and no ErrorMessage.
        /// </summary>
        private List<IMetadataTarget> GetValidTargets(WriteMetadataRequest request, BlockingCollection<WriteMetadataResultItem> writeMetadataResultItem)
        {
            var filledTargets = new List<IMetadataTarget>();
            foreach (var path in request.TargetCollection.Targets)
            {
                // Remote targets are rejected first, before any file or directory check touches
                // them.
                if (!path.IsLocal())
                {
                    writeMetadataResultItem.Add(new WriteMetadataResultItem
                                                    {
                                                        Target = path,
                                                        Status = WriteMetadataResultItem.StatusCode.RequestError,
                                                        Messages = {new MetadataMessage { Level = MetadataMessage.MessageLevel.Warning, Message = "Cannot write metadata to '" + path.GetFileName() + "', only file:/// URIs are supported." }}
                                                    });
                    continue;
                }

                if (path.IsFile())
                {
                    filledTargets.Add(path);
                    continue;
                }

                // A directory contributes its unfolded entries. RecurseDirectory decides whether
                // subdirectories are included.
                if (path.IsDirectory())
                {
                    var subPaths = path.UnfoldDirectory(request.Options.RecurseDirectory);
                    filledTargets.AddRange(subPaths);
                    continue;
                }

                // A local target that is neither a file nor a directory is reported as not found.
                writeMetadataResultItem.Add(new WriteMetadataResultItem
                                                {
                                                    Target = path,
                                                    Status = WriteMetadataResultItem.StatusCode.RequestError,
                                                    Messages = { new MetadataMessage {Level = MetadataMessage.MessageLevel.Warning, Message = "Cannot find the specified resource '" + path.GetFileName() + "'."} }
                                                });
            }
            return filledTargets;
        }
    }
}

/*
 * Reads metadata from local files by running the plugins that are licensed for them and mapped to
 * each file's extension, then merges what was read into the schema's combined view. The public
 * ReadMetadata first checks the request's targets and expands directories, and it filters the
 * plugin settings by licence once. It then handles each file in parallel: it picks plugins by
 * extension, Read tries them in priority order until one succeeds, and MetadataMappingTransform
 * combines the result. One BlockingCollection is shared by the target check and the parallel
 * workers, and it collects every result item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.MetadataSystem.Transforms;
using Nordato.Metadata.SDK.Types;
using Nordato.Plugin.Interface;
using Nordato.Plugin.Interface.Logger;
using PluginSpecification = Nordato.Domain.Common.Template.Plugins.PluginSpecification;

namespace Nordato.Metadata.SDK
{
    public class ReadManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ReadManager));

        /// <summary>
        /// Rejected targets get their RequestError items before any file is read, so those items
        /// come first in the returned list. Items for files that were read follow in the order
        /// their parallel iterations finish, not in request order.
        /// </summary>
        public List<ReadMetadataResultItem> ReadMetadata(ReadMetadataRequest request, TmsConfigurationCollection config, IPluginCache pluginCache, Schema schema)
        {
            // BlockingCollection is thread-safe, so the parallel bodies below can add to it at the
            // same time without a lock.
            var readMetadataResultItem = new BlockingCollection<ReadMetadataResultItem>();
            var targetLocations = GetValidTargets(request, readMetadataResultItem);

            // FilterLicensedPlugins is a lazy iterator. ToArray runs the licence checks once here,
            // rather than again each time a parallel iteration enumerates the sequence.
            var remainingPlugins = FilterLicensedPlugins(config.PluginSettings, config.License).ToArray();

            // The iterations share config, pluginCache, remainingPlugins and schema, so these are
            // read from several threads at once. An exception thrown inside an iteration reaches
            // the caller wrapped in an AggregateException.
            Parallel.ForEach(
                targetLocations,
                path =>
                {
                    var metadataList = ReadMetadata(path, config, pluginCache, remainingPlugins, schema);
                    // The options only strip data after the read, so the per-plugin list and the
                    // combined metadata are always computed even when they are not returned.
                    if (!request.Options.VerbosePluginMetadata)
                    {
                        metadataList.MetadataList = null;
                    }
                    if (!request.Options.ReturnCombinedMetadata)
                    {
                        metadataList.CombinedMetadata = null;
                    }
                    readMetadataResultItem.Add(metadataList);
                });

            return readMetadataResultItem.ToList();
        }

        /// <summary>
        /// Produces one result item per file. The steps are extension lookup, plugin selection,
        /// Read, then schema mapping, and either early return skips the mapping so CombinedMetadata
        /// stays unset.
        /// </summary>
        private ReadMetadataResultItem ReadMetadata(IMetadataTarget metadataTarget, TmsConfigurationCollection config, IPluginCache pluginCache, IEnumerable<PluginRuntimeSetting> licensedPlugins, Schema schema)
        {
            var result = new ReadMetadataResultItem()
            {
                Target = metadataTarget,
                Messages =
                        {
                            new MetadataMessage()
                            {
                                Level = MetadataMessage.MessageLevel.Information, Message = "Reading metadata for file '" + metadataTarget.GetFileName() + "'."
                            }
                        }
            };

            // This value is compared against the plugins' extension mappings, so its format must
            // match theirs for anything but the "*" wildcard to hit.
            var extension = metadataTarget.GetExtension();

            // Filter supported plugins /////////////////////////////////////////////////////////
            var supportedPlugins = GetPluginsForFileExtension(licensedPlugins, config, pluginCache, extension);
            // With no matching plugin, the file is never opened by any adapter.
            if (supportedPlugins.Count == 0)
            {
                result.Status = ReadMetadataResultItem.StatusCode.PluginError;
                result.Messages.Add(new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Error,
                    Message = "There are no plugins available for reading this file type."
                });
                result.ErrorMessage = "There are no plugins available for reading this file type.";
                return result;
            }
            /////////////////////////////////////////////////////////////////////////////////////

            // Read /////////////////////////////////////////////////////////////////////////////
            Read(metadataTarget, supportedPlugins, result);
            /////////////////////////////////////////////////////////////////////////////////////

            if (result.Status == ReadMetadataResultItem.StatusCode.PluginError)
            {
                // Read sets PluginError only when it invoked no plugin, because every candidate
                // lacked settings or had reading disabled. That is why the same message as the
                // empty-list case is used here.
                result.Messages.Add(new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Error,
                    Message = "There are no plugins available for reading this file type."
                });
                result.ErrorMessage = "There are no plugins available for reading this file type.";
                return result;
            }

            // Convert plugin metadata to metadata scheme ///////////////////////////////////////
            var metadataMappingTransform = new MetadataMappingTransform(schema.SchemaFieldValueMappings, schema.SafeDefaultView);

            // Transform //
            var serializableMetadataList = result.MetadataList
                .Where(x => x.MetadataSets != null)
                .SelectMany(x => x.MetadataSets)
                .ToList();

            // Read assigns MetadataSets only on a success and then stops, so the sets combined
            // here come from at most that one plugin. When no plugin succeeded, the status stays
            // NoMetadata and the transform still runs on whatever sets remain.
            var transformedMetadata = metadataMappingTransform.TransformAndCombine(serializableMetadataList, null);
            result.CombinedMetadata = transformedMetadata;

            return result;
        }

        /// <summary>
        /// Pairs each cached adapter and its plugin information with its setting from
        /// config.PluginSettings, not from runtimeList. A plugin whose Guid has no entry there gets
        /// a null third item, which Read reports as "No settings". Guid.Parse throws if the plugin
        /// information carries a malformed Guid.
        /// </summary>
        internal static List<Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>> GetPluginsForFileExtension(
    IEnumerable<PluginRuntimeSetting> runtimeList, TmsConfigurationCollection config, IPluginCache pluginCache, string fileExtension)
        {
            // The id list can contain the same id twice, because FilterPluginSettingsForExtension
            // adds a setting once per matching mapping.
            var allowedMetadataGuids = FilterPluginSettingsForExtension(runtimeList, fileExtension).Select(x => x.PluginId.ToString());
            return pluginCache.GetMetadataPlugins(allowedMetadataGuids).Select(n =>
                new Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>(n.Item1, n.Item2,
                    config.PluginSettings.FirstOrDefault(p => p.Plugin.PluginId == Guid.Parse(n.Item2.Guid)))). ToList();
        }

        /// <summary>
        /// The wildcard is matched exactly, and other extensions are matched ignoring case, so
        /// "JPG" matches a "jpg" mapping. A setting with both "*" and "jpg" enabled is added twice
        /// for a ".jpg" request's extension "jpg". Disabled mappings are ignored.
        /// </summary>
        public static List<PluginRuntimeSetting> FilterPluginSettingsForExtension(IEnumerable<PluginRuntimeSetting> runtimeList, string fileExtension)
        {
            var list = new List<PluginRuntimeSetting>();

            foreach (var pluginSetting in runtimeList)
            {
                foreach (var pluginExtensionMapping in pluginSetting.Plugin.PluginExtensionMappings)
                {
                    if (pluginExtensionMapping.Enabled)
                    {
                        if (pluginExtensionMapping.FileExtension.Extension.Equals("*") ||
                            pluginExtensionMapping.FileExtension.Extension.Equals(fileExtension, StringComparison.InvariantCultureIgnoreCase))
                        {
                            list.Add(pluginSetting);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The body is an iterator, so nothing runs until the result is enumerated, and each
        /// enumeration creates a new factory and repeats the checks. A null list yields an empty
        /// sequence. A plugin for which the factory returns no specification passes without any
        /// licence check.
        /// </summary>
        public static IEnumerable<PluginRuntimeSetting> FilterLicensedPlugins(IEnumerable<PluginRuntimeSetting> list, License license)
        {
            var specificationFactory = new PluginSpecificationFactory();

            if (list == null)
            {
                yield break;
            }

            foreach (var plugin in list)
            {
                PluginSpecification pluginSpecification = specificationFactory.GetPluginSpecification(plugin.PluginId);

                // A specification with no features passes, because All over an empty sequence is
                // true. Without a licence no feature is licensed.
                if (pluginSpecification != null &&
                    !pluginSpecification.ProductFeatures().All(productFeature => license != null && license.IsLicensed(NordatoProducts.Tms, productFeature)))
                {
                    continue;
                }
                yield return plugin;
            }
        }

        /// <summary>
        /// The status starts as NoMetadata, and only a Success case changes it, which ends the
        /// loop. So a plugin that errors or finds nothing falls through to the next one. For
        /// example, with priorities 1 (no metadata), 2 (success) and 3, plugins 1 and 2 are read,
        /// plugin 3 is never called, and readPlugins ends at 2.
        /// </summary>
        private static void Read(IMetadataTarget target, IEnumerable<Tuple<IFileMetadataAdapter, IMetadataPluginInformation, PluginRuntimeSetting>> plugins, ReadMetadataResultItem result)
        {
            result.Status = ReadMetadataResultItem.StatusCode.NoMetadata;

            var metadataList = new List<ReadMetadataPluginResultItem>();
            // This counts only the plugins whose adapter was actually invoked. Skipped plugins do
            // not count, so a list of only skipped plugins ends as PluginError.
            int readPlugins = 0;
            // A missing setting sorts first and reaches the "No settings" branch below.
            foreach (var plugin in plugins.OrderBy(n => n.Item3?.Priority))
            {
                var pluginSetting = plugin.Item3;

                if (pluginSetting == null)
                {
                    metadataList.Add(new ReadMetadataPluginResultItem()
                    {
                        PluginId = Guid.Parse(plugin.Item2.Guid),
                        PluginName = plugin.Item2.Name,
                        Result = PluginResultCode.PluginError,
                        Messages =
                                {
                                    new MetadataMessage()
                                    {
                                        Level = MetadataMessage.MessageLevel.Error,
                                        Message = " - Plugin '" + plugin.Item2.Name + "' skipped. Internal Error: No settings were found!"
                                    }
                                }
                    });
                    continue;
                }
                // A plugin with reading disabled is only logged and gets no entry in metadataList.
                // That keeps it out of the caller's per-plugin messages.
                if (!pluginSetting.ReadEnabled)
                {
                    Logger.InfoFormat("Plugin '" + plugin.Item2.Name + "' skipped, the 'Read Enabled' is set to 'No' or it does not support reading in the Settings.");
                    continue;
                }

                var message = new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Information,
                    Message = $" - Reading with plugin '{plugin.Item2.Name}' (priority {pluginSetting.Priority})"
                };

                // The count rises before the adapter runs, and an exception from Read is not
                // caught in this method.
                readPlugins++;

                // Get plugin settings
                var customSettings = GetCustomSettings(plugin.Item2.DataClass, pluginSetting.PluginRuntimeSettingValues);

                // Read
                var read = plugin.Item1.Read(target, customSettings);

                var pluginResult = new ReadMetadataPluginResultItem()
                {
                    PluginId = Guid.Parse(plugin.Item2.Guid),
                    PluginName = plugin.Item2.Name,
                    Messages =
                            {
                                message
                            }
                };

                // When an adapter returns null, the item keeps only the "Reading with" message and
                // its Result is not set here. The status stays NoMetadata, so the next plugin is
                // tried.
                if (read != null)
                {
                    switch (read.Result)
                    {
                        case ResultCode.Success:
                            pluginResult.Result = PluginResultCode.Success;
                            pluginResult.MetadataSets = read.MetadataSets;
                            // IsNativeAdapter changes only the wording of the message, not how the
                            // metadata is used.
                            if (plugin.Item2.IsNativeAdapter)
                            {
                                pluginResult.Messages.Add(new MetadataMessage()
                                {
                                    Level = MetadataMessage.MessageLevel.Information,
                                    Message = " - Plugin '" + plugin.Item2.Name + "' read success (full metadata)."
                                });
                            }
                            else
                            {
                                pluginResult.Messages.Add(new MetadataMessage()
                                {
                                    Level = MetadataMessage.MessageLevel.Information,
                                    Message = " - Plugin '" + plugin.Item2.Name + "' read success (partial/interop metadata)."
                                });
                            }
                            // This assignment is what makes the check after the switch break out
                            // of the loop.
                            result.Status = ReadMetadataResultItem.StatusCode.Success;
                            break;
                        case ResultCode.NoMetadata:
                            // Per plugin, finding nothing counts as a plugin error, but the
                            // overall status is left at NoMetadata so that lower-priority plugins
                            // still get a turn.
                            pluginResult.Result = PluginResultCode.PluginError;
                            pluginResult.Messages.Add(new MetadataMessage()
                            {
                                Level = MetadataMessage.MessageLevel.Information,
                                Message = " - Plugin '" + plugin.Item2.Name + "' read no metadata."
                            });
                            break;
                        case ResultCode.Error:
                            pluginResult.Result = PluginResultCode.PluginError;
                            pluginResult.Messages.Add(new MetadataMessage()
                            {
                                Level = MetadataMessage.MessageLevel.Warning,
                                Message = " - Plugin '" + plugin.Item2.Name + "' failed. Error: " + read.ErrorMessage
                            });
                            break;
                        default:
                            pluginResult.Result = PluginResultCode.PluginError;
                            pluginResult.Messages.Add(new MetadataMessage()
                            {
                                Level = MetadataMessage.MessageLevel.Information,
                                Message = $" - Plugin '{plugin.Item2.Name}' reported unexpected value: {read.Result}"
                            });
                            break;
                    }
                }

                if (read != null)
                {
                    // The adapter's own messages follow the status messages added above.
                    pluginResult.Messages.AddRange(read.Messages);
                }

                metadataList.Add(pluginResult);

                if (result.Status != ReadMetadataResultItem.StatusCode.NoMetadata)
                {
                    break;
                }
            }

            result.MetadataList = metadataList;

            // Without this, a file whose candidates were all skipped would report NoMetadata
            // instead of a plugin error.
            if (readPlugins == 0)
            {
                result.Status = ReadMetadataResultItem.StatusCode.PluginError;
            }
        }

        /// <summary>
        /// Non-local and nonexistent targets never reach the read loop. Each gets a RequestError
        /// item, added straight into the shared collection. A directory is replaced by the files
        /// UnfoldDirectory returns, recursing only when RecurseDirectory is set. Duplicate targets
        /// are not merged, so the same file given twice is read twice.
        /// </summary>
        private List<IMetadataTarget> GetValidTargets(ReadMetadataRequest request, BlockingCollection<ReadMetadataResultItem> readMetadataResultItem)
        {
            var targetLocations = new List<IMetadataTarget>();

            // Check existence and expand any directory target
            foreach (var target in request.TargetCollection.Targets)
            {
                if (!target.IsLocal())
                {
                    // File:/// scheme only - error otherwise
                    var invalidTargetMessage = "Metadata reading is only for file:/// URIs. Cannot use '" + target.GetFileName() + "'.";
                    readMetadataResultItem.Add(new ReadMetadataResultItem()
                    {
                        Target = target,
                        Status = ReadMetadataResultItem.StatusCode.RequestError,
                        Messages =
                            {
                                new MetadataMessage()
                                {
                                    Level = MetadataMessage.MessageLevel.Warning,
                                    Message = invalidTargetMessage
                                }
                            },
                        ErrorMessage = invalidTargetMessage
                    });
                    continue;
                }

                // Get list of files
                if (target.IsFile())
                {
                    // Check target is a single file
                    targetLocations.Add(target);
                }
                else if (target.IsDirectory())
                {
                    // expand directory
                    targetLocations.AddRange(target.UnfoldDirectory(request.Options.RecurseDirectory));
                }
                else
                {
                    // Neither a file nor a directory exists in the file system.
                    var notFoundMessage = "Cannot find the specified resource '" + target.GetFileName() + "'.";

                    // A missing resource is reported like a non-local one, with a RequestError
                    // status, and processing moves on to the next target.
                    readMetadataResultItem.Add(new ReadMetadataResultItem()
                    {
                        Target = target,
                        Status = ReadMetadataResultItem.StatusCode.RequestError,
                        Messages =
                            {
                                new MetadataMessage()
                                {
                                    Level = MetadataMessage.MessageLevel.Warning, Message = notFoundMessage
                                }
                            },
                        ErrorMessage = notFoundMessage
                    });
                }
            }

            return targetLocations;
        }

        /// <summary>
        /// The indexer lets a later value win when names repeat: ("Mode","a") then ("Mode","b")
        /// loads Mode = "b". A null type returns null. Otherwise the type needs a parameterless
        /// constructor for Activator.CreateInstance. A type that does not implement
        /// ILoadFromDictionary comes back default-constructed, and the stored values are ignored.
        /// </summary>
        internal static object GetCustomSettings(Type settingsType, List<PluginRuntimeSettingValue> settings)
        {
            var customSettings = new Dictionary<string, string>();
            foreach (var setting in settings)
            {
                customSettings[setting.Name] = setting.Value;
            }

            if (settingsType == null)
            {
                return null;
            }

            var obj = Activator.CreateInstance(settingsType);
            if (obj is ILoadFromDictionary loadable)
                loadable.Load(customSettings);

            return obj;
        }
    }
}

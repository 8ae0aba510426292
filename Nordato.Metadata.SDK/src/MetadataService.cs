/*
 * Exposes metadata reading and writing over a configuration made of TMS settings, TMI settings and
 * a license, plus a plugin cache. Initialize must run first: it fills the plugin cache, sorts the
 * plugin runtime settings by priority and loads the default schema into the shared schema field.
 * ReadMetadata and WriteMetadata validate each request, hand it to a ReadManager or WriteManager
 * with the configuration, plugins and schema, and turn failures into status messages rather than
 * exceptions. A read can also merge per-file results into one common metadata set and list the
 * conflicting field ids. Begin/End pairs run the same calls on the thread pool, and
 * ValidateChangeUpgradeDowngrade checks schema change rules against a read result and a write
 * request.
 */
using Newtonsoft.Json;
using System;
using System.Activities.Statements;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Metadata.SDK.Types;
using Nordato.Plugin.Interface;
namespace Nordato.Metadata.SDK
{
    /// <summary>
    /// Functions for managing metadata
    /// </summary>
    public class MetadataService
    {
        /// <summary>
        /// Does the reading work for ReadMetadata; each call is given the configuration, plugin
        /// cache and schema, so the manager holds none of them here.
        /// </summary>
        private readonly ReadManager readManager = new ReadManager();
        /// <summary>
        /// Internal rather than private so that ValidateChangeUpgradeDowngrade and other code in
        /// the assembly can reuse its property lookup as well as its write path.
        /// </summary>
        internal readonly WriteManager writeManager = new WriteManager();

        private readonly TmsConfigurationCollection tmsConfigurationCollection;
        private readonly IPluginCache pluginCache;
        /// <summary>
        /// Null until GetDefaultSchema finds a default schema during Initialize, and set only
        /// there; reads, writes and MergeMetadata receive whatever it holds, including null.
        /// </summary>
        private Schema schema;

	    /// <summary>
	    /// Lets subclasses read the shared state; only GetDefaultSchema assigns the schema, and the
	    /// other two are set once in a constructor.
	    /// </summary>
	    protected TmsConfigurationCollection TmsConfigurationCollection
	    {
		    get { return tmsConfigurationCollection; }
	    }
	    
	    protected IPluginCache PluginCache
	    {
		    get { return pluginCache; }
	    }
	    
	    protected Schema Schema
	    {
		    get { return schema; }
	    }

	    /// <summary>
	    /// Builds the configuration from its three parts only when none of them is null; if any is
	    /// missing the collection stays null, so later reads and writes return a ConfigurationError
	    /// status instead of throwing.
	    /// </summary>
	    public MetadataService(TmsConfiguration tmsConfiguration, TmiConfiguration tmiConfiguration, LicenseSummary licenseSummary)
	    {
		    if (tmsConfiguration != null
		        && tmiConfiguration != null
		        && licenseSummary != null)
		    {
			    // Copies the summary into a full License; domains, internal domains and additional
			    // data are not in the summary, so they are left null.
			    License license = new License
			    {
				    LicenseId = licenseSummary.LicenseId,
				    SerialNumber = licenseSummary.SerialNumber,
				    Company = licenseSummary.Company,
				    LicenseType = licenseSummary.LicenseType,
				    ExpirationDate = licenseSummary.ExpirationDate,
				    LicensedDomains = null,
				    LicensedInternalDomains = null,
				    LicensedProductVersions = licenseSummary.LicensedProductVersions,
				    LicensedProductFeatures = licenseSummary.LicensedProductFeatures,
				    LicenseString = licenseSummary.LicenseString,
				    Description = licenseSummary.Description,
				    AdditionalData = null
			    };

			    // PluginSettings is not set here; InitializePlugins fills it from
			    // TmsConfiguration.PluginRuntimeSettings.
			    this.tmsConfigurationCollection = new TmsConfigurationCollection
			    {
				    TmsConfiguration = tmsConfiguration,
				    TmiConfiguration = tmiConfiguration,
				    License = license
			    };
		    }

		    // Runs whether or not the configuration was built, so this constructor always gets its
		    // own fresh, empty cache that Initialize will fill.
		    this.pluginCache = new PluginCache();
	    }

	    /// <summary>
	    /// Uses the caller's cache and configuration as given, with no null checks, so several
	    /// services can share one already filled cache.
	    /// </summary>
	    public MetadataService(IPluginCache pluginCache, TmsConfigurationCollection tmsConfigurationCollection)
	    {
		    this.tmsConfigurationCollection = tmsConfigurationCollection;
		    this.pluginCache = pluginCache;
	    }

		/// <summary>
		/// Initializes the necessary plugins and settings that are needed for reading and writing metadata
		/// </summary>
		/// <returns></returns>
		public IEnumerable<MetadataMessage> Initialize()
		{
			// Plugins come first and the schema second. The result keeps every plugin message and
			// ends with exactly one schema message.
			List<MetadataMessage> initializationMessages = new List<MetadataMessage>();
			initializationMessages.AddRange(InitializePlugins());
			initializationMessages.Add(GetDefaultSchema());

			return initializationMessages;
		}

        /// <summary>
        /// Does its work only while the cache is empty, so a second Initialize, or a shared cache
        /// already filled elsewhere, returns no messages and leaves PluginSettings as it was.
        /// </summary>
        private List<MetadataMessage> InitializePlugins()
		{
			List<MetadataMessage> initializationMessages = new List<MetadataMessage>();

            MetadataMessage message;

			// initialize the plugin cache once
			if (this.pluginCache.IsCacheEmpty())
			{
                // The cache's own initialization messages come first, ahead of the settings
                // messages below.
                initializationMessages.AddRange(this.pluginCache.Initialize());

				//Create a default sorted list of plugin settings
				try
				{
                    // With no TMS configuration the settings are left unset and only a warning is
                    // reported.
                    if (this.tmsConfigurationCollection?.TmsConfiguration != null)
                    {
                        Collection<PluginRuntimeSetting> pluginSettings =
                            this.tmsConfigurationCollection.TmsConfiguration.PluginRuntimeSettings;
                        if (pluginSettings == null)
                        {
                            message = new MetadataMessage()
                            {
                                Level = MetadataMessage.MessageLevel.Error,
                                Message =
                                    "Unable to find plugin settings. Will not be able to use any plugins."
                            };
                            initializationMessages.Add(message);

                            // An empty list instead of null, so code that walks the plugin
                            // settings still works and simply finds no plugin.
                            this.tmsConfigurationCollection.PluginSettings = new List<PluginRuntimeSetting>();
                        }
                        else
						{
							message = new MetadataMessage()
							{
								Level = MetadataMessage.MessageLevel.Informational,
								Message =
									string.Format("Ordering {0} plugin settings by priority.", pluginSettings.Count)
							};
							initializationMessages.Add(message);

                            // Highest priority first; for example priorities 1, 5 and 3 become 5,
                            // 3, 1. The sorted copy goes into the collection, and the original
                            // collection is left unchanged.
                            this.tmsConfigurationCollection.PluginSettings =
                                pluginSettings.OrderByDescending(x => x.Priority).ToList();
                        }
                    }
                    else
                    {
                        message = new MetadataMessage()
                        {
                            Level = MetadataMessage.MessageLevel.Warning,
                            Message = "Unable to find an associated TMS configuration"
                        };
                        initializationMessages.Add(message);
                    }
				}
				catch (Exception ex)
				{
					// Any failure while setting up the settings becomes an error message, so
					// Initialize itself does not throw for it.
					message = new MetadataMessage()
					{
						Level = MetadataMessage.MessageLevel.Error,
						Message = "Error initializing plugin settings.",
						Exception = ex
					};
					initializationMessages.Add(message);
				}
			}

			return initializationMessages;
		}

        /// <summary>
        /// Always returns one message. Informational means a schema flagged IsDefault was loaded;
        /// Warning means none was found or the condition below was false; Error means an exception
        /// was caught.
        /// </summary>
        private MetadataMessage GetDefaultSchema()
        {
            MetadataMessage message = new MetadataMessage();

            try
            {
                // The schema is looked up only while none is loaded, so a schema found on an
                // earlier call is kept.
                if (this.schema == null && this.tmsConfigurationCollection?.TmiConfiguration?.Schemas != null)
                {
                    // grab the default schema in the TMI configuration
                    this.schema =
                        this.tmsConfigurationCollection.TmiConfiguration.Schemas.FirstOrDefault(
                            s => s.IsDefault);
                    // FirstOrDefault returns the first schema marked default; if none is marked,
                    // the field stays null and reads run without a schema.
                    if (this.schema != null)
                    {
                        message.Level = MetadataMessage.MessageLevel.Informational;
                        message.Message = "Loading TMI schema into the TMS configuration";
                    }
                    else
                    {
                        message.Level = MetadataMessage.MessageLevel.Warning;
                        message.Message = "Unable to find a schema in the TMI configuration";
                    }
                }
                else
                {
                    message.Level = MetadataMessage.MessageLevel.Warning;
                    message.Message = "Unable to find an associated TMI configuration";
                }
            }
            catch (Exception exception)
            {
                message.Level = MetadataMessage.MessageLevel.Error;
                message.Message = "Error getting default schema";
                message.Exception = exception;
            }

            return message;
        }

		#region ReadMetadata
		/// <summary>
		/// Reads metadata based on the passed in request.
		/// </summary>
		/// <param name="request">ReadMetadataRequest specifying what metadata to read, how to merge it and what options to return</param>
		/// <returns>ReadMetadataResponse</returns>
		public ReadMetadataResponse ReadMetadata(ReadMetadataRequest request)
		{
		    // Times the whole call, including validation and error handling, and the result goes
		    // into the status at the end.
		    Stopwatch stopwatch = new Stopwatch();
		    stopwatch.Start();

            ReadMetadataResponse response = new ReadMetadataResponse();
		    try
		    {
                // These checks throw ArgumentException or ArgumentNullException, which the first
                // catch block turns into a RequestError status rather than letting them reach the
                // caller.
                if (request == null)
                    throw new ArgumentNullException("request");

                if (request.TargetCollection == null || !request.TargetCollection.Any())
                    throw new ArgumentException("The metadata request has no targets", "request");

                if (request.Options == null)
                    throw new ArgumentException("The metadata request has no options set", "request");

                // Reached when the first constructor got a null part, or the second got a null
                // collection.
                if (this.tmsConfigurationCollection == null)
                {
                    response.Status = new ResponseStatus
                    {
                        Status = ResponseStatus.StatusCode.ConfigurationError
                    };
                    response.Status.Messages.Add(new MetadataMessage()
                    {
                        Level = MetadataMessage.MessageLevel.Error,
                        Message = "Unable to read metadata. No TMS configuration found."
                    });
                }
                else
                {
                    // Reads what the caller asked for before the flag is changed. Common metadata
                    // is built from each item's combined metadata, so combined metadata is forced
                    // on, and MergeMetadata later strips it again if the caller did not want it.
                    // The change is made on the caller's request object.
                    bool removeMergedMetadata = !request.Options.ReturnCombinedMetadata;
                    if (request.Options.ReturnCommonMetadata)
                        request.Options.ReturnCombinedMetadata = true;

                    // The schema may still be null here if Initialize found none.
                    response.Results = this.readManager.ReadMetadata(request, this.tmsConfigurationCollection, this.pluginCache, this.schema);

                    // MergeMetadata does nothing when the schema is null, so no common metadata or
                    // conflict list is set in that case.
                    if (request.Options.ReturnCommonMetadata)
                        MergeMetadata(response, this.schema, removeMergedMetadata);

                    // Success is set first and downgraded below if any item reports problems.
                    response.Status = new ResponseStatus()
                    {
                        Status = ResponseStatus.StatusCode.Success
                    };

                    // Only items with NoMetadata status and at least one message count. Each such
                    // item switches the status to SuccessWithErrors and adds an informational line
                    // followed by that item's own messages.
                    foreach (ReadMetadataResultItem item in response.Results.Where(r => r.Status == ReadMetadataResultItem.StatusCode.NoMetadata && r.Messages != null && r.Messages.Count > 0))
                    {
                        // e.g. there are some files that don't have metadata.....
                        response.Status.Status = ResponseStatus.StatusCode.SuccessWithErrors;
                        response.Status.Messages.Add(new MetadataMessage()
                        {
                            Level = MetadataMessage.MessageLevel.Informational,
                            Message = "Metadata could not be read for one or more files."
                        });

						response.Status.Messages.AddRange(item.Messages);
                    }
                }
		    }
            catch (ArgumentException ex)
            {
                // Both catch blocks replace any status set earlier with a new RequestError status,
                // so a failure after a partial read never reports success.
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Error,
                    Message = "Metadata request failure caught with " + ex.GetType().FullName,
                    Exception = ex
                });
            }
            catch (Exception ex)
		    {
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage()
		        {
		            Level = MetadataMessage.MessageLevel.Error,
		            Message = string.Format("Unexpected {0} exception caught at {1}", ex.GetType().FullName, ex.TargetSite),
		            Exception = ex
		        });
		    }

            // Every path above assigns response.Status, so it is never null when the elapsed time
            // is written.
            stopwatch.Stop();
            response.Status.ElapsedMs = stopwatch.ElapsedMilliseconds;
		    return response;
		}

        /// <summary>
        /// Builds response.CommonMetadata from the properties whose values agree across all results
        /// and lists disagreeing schema item ids in response.ConflictingFieldIds. Results are taken
        /// in order and the first value seen for a property is kept until another result differs.
        /// For example, two files with A="X" in both and B="1" and "2" keep A, drop B and add B's
        /// id to the conflict list. When removeCombined is true, each processed item's
        /// CombinedMetadata is nulled.
        /// </summary>
        public void MergeMetadata(ReadMetadataResponse response, Schema schema, bool removeCombined)
        {
            if (schema != null)
            {
                // The merged set and conflict list are attached to the response before they are
                // filled, so an early return below still leaves them on the response.
                SerializableMetadata mergedMetadata = new SerializableMetadata();
                mergedMetadata.Namespace = schema.NamespaceUri;

                List<Guid> conflictingFieldIds = new List<Guid>();
                response.CommonMetadata = mergedMetadata;
                response.ConflictingFieldIds = conflictingFieldIds;

                // Keeps references to each result's property collection. Nulling an item's
                // CombinedMetadata later does not remove it from this list, so later items are
                // still compared with it.
                List<SerializableMetadataPropertyCollection> resultItems =
                    response.Results.Where(x => x.CombinedMetadata != null)
                        .Select(x => x.CombinedMetadata.Properties)
                        .ToList();

                //For each result, we need to verify the merged results are a subset of all fieldIds.
                foreach (ReadMetadataResultItem resultItem in response.Results)
                {
                    // Keys and values come from this one item and are rebuilt for each item. Keys
                    // are MetaPath objects made from the property names.
                    List<MetaPath> combinedKeys = new List<MetaPath>();
                    //If any result is missing a field, the merged metadata won't include it.
                    if (resultItem.CombinedMetadata != null)
                    {
                        List<object> combinedValues = new List<object>();
                        List<object> schemaNodePaths = new List<object>();
                        for (int i = 0; i < resultItem.CombinedMetadata.Properties.Count; i++)
                        {
                            combinedValues.Add(resultItem.CombinedMetadata.Properties[i].Value);
                            combinedKeys.Add(new MetaPath(resultItem.CombinedMetadata.Properties[i].Name));
                        }

                        // Only the top level of the default view is collected here, and the nodes
                        // are not walked recursively.
                        for (int i = 0; i < schema.SafeDefaultView.SchemaViewNodes.Count; i++)
                        {
                            schemaNodePaths.Add(schema.SafeDefaultView.SchemaViewNodes[i].Path);
                        }
                       
                        //only iterate over swag assembly view because it represents a global and normalized "view" that contains all fields within it's nodes.
                        foreach (SchemaViewNode schemaItem in schema.SafeDefaultView.SchemaViewNodes)
                        {
                            //If the metadata list is bad, then don't iterate the field.
                            if (!combinedKeys.Contains(schemaItem.Path) && !conflictingFieldIds.Contains(schemaItem.SchemaItem.SchemaItemId))
                            {
                                // A top-level node that this item lacks is marked conflicting when
                                // the item has keys but none of them equals any top-level node
                                // path. The id list can gain the same id more than once, which is
                                // why the limit check below uses Distinct.
                                if (combinedKeys.Count > 0 
                                    && !combinedKeys.Any(f => schemaNodePaths.Contains(f)))
                                    conflictingFieldIds.Add(schemaItem.SchemaItem.SchemaItemId);

                                // Marks the node conflicting when any other result holds a value
                                // that this item lacks; values are compared with default object
                                // equality through Except.
                                foreach (SerializableMetadataPropertyCollection serializableProps in resultItems)
                                {
                                    List<object> serializablePropValues =
                                        serializableProps.Select(x => x.Value).ToList();
                                    if (serializablePropValues.Count > 0 && serializablePropValues.Except(combinedValues).Any())
                                    {
                                        conflictingFieldIds.Add(schemaItem.SchemaItem.SchemaItemId);
                                    }
                                }
                            }
                        }

                        // An item with no metadata empties the merged set and the conflict list.
                        if (resultItem.Status == ReadMetadataResultItem.StatusCode.NoMetadata)
                        {
                            //The ones with no metadata are the real issue.
                            mergedMetadata.Properties.Clear();
                            conflictingFieldIds.Clear();

                            // If at least one other result does have metadata, every schema item
                            // id is listed as conflicting and the method returns with empty common
                            // metadata. If every result lacks metadata, the loop goes on with both
                            // lists empty.
                            if (!response.Results.All(x => x.Status == ReadMetadataResultItem.StatusCode.NoMetadata))
                            {
                                conflictingFieldIds.AddRange(
                                    schema.SchemaItems.Select(schemaField => schemaField.SchemaItemId));
                                return;
                            }
                        }
                        else
                        {
                            //if there is a file with no metadata, then don't worry about any conflicts appearing across file properties
                            //Fields can be empty and that is neither a conflict or good.
                            foreach (SerializableMetadataProperty prop in resultItem.CombinedMetadata.Properties)
                            {
                                // Properties without a name cannot be matched to a schema node, so
                                // they are skipped.
                                if (string.IsNullOrEmpty(prop.Name))
                                    continue;

                                //Retrieve the Schema Item associated with the Current Serializable Metadata Property from the default schema
                                MetaPath metaPathOfCurrentSerializableMetadataProperty = new MetaPath(prop.Name);

                                // Unlike the check above, this search walks the whole default view
                                // tree, so nested fields are found by their full path.
                                SchemaViewNode schemaItem = schema.SafeDefaultView.SchemaViewNodes
                                    .Recurse(node => node.Nodes)
                                    .FirstOrDefault(node => node.Path.Equals(metaPathOfCurrentSerializableMetadataProperty));

                                if (schemaItem != null && schemaItem.SchemaItem != null
                                    && !conflictingFieldIds.Contains(schemaItem.SchemaItem.SchemaItemId))
                                {
                                    // Properties are matched by exact, case-sensitive name within
                                    // the merged set.
                                    SerializableMetadataProperty mergedProp =
                                        mergedMetadata.Properties.FirstOrDefault(
                                            p => p.Name.Equals(prop.Name));

                                    if (mergedProp == null)
                                    {
                                        // The first result to supply a property sets the merged
                                        // value, copied into a new value collection.
                                        mergedProp = new SerializableMetadataProperty(prop.Name)
                                        {
                                            Values = new SerializableMetadataValueCollection(prop.Values)
                                        };

                                        mergedMetadata.Properties.Add(mergedProp);
                                    }
                                    else if (mergedProp.Values.IsDifferent(prop.Values))
                                    {
                                        // A later result with different values turns the property
                                        // into a conflict and removes it from the common set, and
                                        // the property check above keeps it from being added
                                        // again.
                                        conflictingFieldIds.Add(schemaItem.SchemaItem.SchemaItemId);
                                        // Once the number of distinct conflicting ids reaches the
                                        // number of schema items, nothing can be common, so the
                                        // method returns; CombinedMetadata is then left in place
                                        // on this item and on any items not yet processed.
                                        mergedMetadata.Properties.Remove(mergedProp);

                                        //if conflicting fields is greater than or equal to the # of schemaItems in schema then that
                                        //means that the common metadata does not have any metadata in it, so exit
                                        if (conflictingFieldIds.Distinct().Count() >= schema.SchemaItems.Count)
                                            return;
                                    }
                                }
                            }
                        }

                        // Clears the per-item data only after this item has been merged, and only
                        // when the caller did not ask for combined metadata.
                        if (removeCombined)
                        {
                            resultItem.CombinedMetadata = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Carries the request to the thread-pool worker and the response back to
        /// EndReadMetadataAsync.
        /// </summary>
        internal class ReadMetadataAsyncResult : AsyncResult
        {
            public ReadMetadataRequest Request { get; set; }

            public ReadMetadataResponse Result { get; set; }

            public ReadMetadataAsyncResult(ReadMetadataRequest request, AsyncCallback callback, object state)
                : base(callback, state)
            {
                Request = request;
            }

            /// <summary>
            /// Builds a result that is already complete, with the response set and CompletedSync
            /// true.
            /// </summary>
            public ReadMetadataAsyncResult(ReadMetadataRequest request, ReadMetadataResponse response, AsyncCallback callback, object state)
                : base(callback, state)
            {
                Request = request;
                CompletedSync = true;
                Result = response;
            }
        }

        /// <summary>
        /// Returns at once. The read runs later on a thread-pool thread, and callback and state go
        /// to the AsyncResult base.
        /// </summary>
        public IAsyncResult BeginReadMetadataAsync(ReadMetadataRequest request, AsyncCallback callback, object state)
        {
            ReadMetadataAsyncResult asyncResult = new ReadMetadataAsyncResult(request, callback, state);

            ThreadPool.QueueUserWorkItem(ReadMetadataCallback, asyncResult);

            return asyncResult;
        }

        /// <summary>
        /// Complete sits in finally, so the handle that EndReadMetadataAsync waits on is released
        /// even if ReadMetadata throws.
        /// </summary>
        private void ReadMetadataCallback(object state)
        {
            ReadMetadataAsyncResult asyncResult = state as ReadMetadataAsyncResult;
            try
            {
                asyncResult.Result = ReadMetadata(asyncResult.Request);
            }
            finally
            {
                asyncResult.Complete();
            }
        }

        /// <summary>
        /// A null handle returns null without waiting. A handle of another type throws
        /// ArgumentNullException, and a valid one is waited on and then disposed by the using
        /// block, so it can be ended only once.
        /// </summary>
        public ReadMetadataResponse EndReadMetadataAsync(IAsyncResult ar)
        {
            ReadMetadataResponse response = null;
            if (ar != null)
            {
                using (ReadMetadataAsyncResult asyncResult = ar as ReadMetadataAsyncResult)
                {
                    // The cast is inside the using, and a null cast result is disposed of without
                    // error, which lets the check throw from within it.
                    if (asyncResult == null) throw new ArgumentNullException("ar");
                    asyncResult.AsyncWait.WaitOne();
                    response = asyncResult.Result;
                }
            }

            return response;
        }
        #endregion

        #region WriteMetadata
        /// <summary>
        /// Writes metadata based on the passed in request.
        /// </summary>
        /// <param name="request">WriteMetadataRequest specifying what metadata to write and options to use</param>
        /// <returns>WriteMetadataResponse</returns>
        public virtual WriteMetadataResponse WriteMetadata(WriteMetadataRequest request)
        {
            // Virtual, so a subclass can change how writes run. The Begin/End pair calls this
            // method, so it goes through any override too.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            WriteMetadataResponse response = new WriteMetadataResponse();
            try
            {
                // ArgumentNullException derives from ArgumentException, so all four checks end in
                // the RequestError branch with their message kept in the exception.
                if (request == null)
                    throw new ArgumentNullException("request", "No request was passed in");

                if (request.TargetCollection == null || !request.TargetCollection.Any())
                    throw new ArgumentNullException("request", "The metadata request has no targets");

                if (request.Metadata == null)
                    throw new ArgumentNullException("request", "The metadata request has no metadata");

                if (request.Options == null)
                    throw new ArgumentNullException("request", "The metadata request has no options set");

                // Same configuration guard as ReadMetadata: no exception, just a
                // ConfigurationError status.
                if (this.tmsConfigurationCollection == null)
                {
                    response.Status = new ResponseStatus
                    {
                        Status = ResponseStatus.StatusCode.ConfigurationError
                    };
                    response.Status.Messages.Add(new MetadataMessage()
                    {
                        Level = MetadataMessage.MessageLevel.Error,
                        Message = "Unable to write metadata. No TMS configuration found."
                    });
                }
                else
                {
                    SerializableMetadata metadata = request.Metadata;

                    // Per-target outcomes are in Results. Unlike reads, no item is checked here,
                    // so the overall status stays Success whatever the items report.
                    response.Results = this.writeManager.WriteMetadata(request, metadata,
                        this.tmsConfigurationCollection,
                        this.pluginCache, this.schema);

                    response.Status = new ResponseStatus()
                    {
                        Status = ResponseStatus.StatusCode.Success
                    };
                }
            }
            catch (ArgumentException ex)
            {
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Error,
                    Message = "Metadata request failure caught with " + ex.GetType().FullName,
                    Exception = ex
                });
            }
            catch (Exception ex)
            {
                response.Status = new ResponseStatus();
                response.Status.Status = ResponseStatus.StatusCode.RequestError;
                response.Status.Messages.Add(new MetadataMessage()
                {
                    Level = MetadataMessage.MessageLevel.Error,
                    Message = string.Format("Unexpected {0} exception caught at {1}", ex.GetType().FullName, ex.TargetSite),
                    Exception = ex
                });
            }

            stopwatch.Stop();
            response.Status.ElapsedMs = stopwatch.ElapsedMilliseconds;
            return response;
        }

        /// <summary>
        /// Carries a write request to the thread-pool worker and its response back to
        /// EndWriteMetadataAsync, in the same way as the read version.
        /// </summary>
        internal class WriteMetadataAsyncResult : AsyncResult
        {
            public WriteMetadataRequest Request { get; set; }

            public WriteMetadataResponse Result { get; set; }

            public WriteMetadataAsyncResult(WriteMetadataRequest request, AsyncCallback callback, object state)
                : base(callback, state)
            {
                Request = request;
            }

            public WriteMetadataAsyncResult(WriteMetadataRequest request, WriteMetadataResponse response, AsyncCallback callback, object state)
                : base(callback, state)
            {
                Request = request;
                CompletedSync = true;
                Result = response;
            }
        }

        /// <summary>
        /// Queues WriteMetadata on the thread pool and returns the handle at once.
        /// </summary>
        public IAsyncResult BeginWriteMetadataAsync(WriteMetadataRequest request, AsyncCallback callback, object state)
        {
            WriteMetadataAsyncResult asyncResult = new WriteMetadataAsyncResult(request, callback, state);

            ThreadPool.QueueUserWorkItem(WriteMetadataCallback, asyncResult);

            return asyncResult;
        }

        /// <summary>
        /// Complete in finally always releases a waiter in EndWriteMetadataAsync, even when
        /// WriteMetadata throws.
        /// </summary>
        private void WriteMetadataCallback(object state)
        {
            WriteMetadataAsyncResult asyncResult = state as WriteMetadataAsyncResult;
            try
            {
                asyncResult.Result = WriteMetadata(asyncResult.Request);
            }
            finally
            {
                asyncResult.Complete();
            }
        }

        /// <summary>
        /// Same rules as EndReadMetadataAsync: null returns null, a wrong type throws, and a valid
        /// handle is waited on and then disposed.
        /// </summary>
        public WriteMetadataResponse EndWriteMetadataAsync(IAsyncResult ar)
        {
            WriteMetadataResponse response = null;
            if (ar != null)
            {
                using (WriteMetadataAsyncResult asyncResult = ar as WriteMetadataAsyncResult)
                {
                    if (asyncResult == null) throw new ArgumentNullException("ar");
                    asyncResult.AsyncWait.WaitOne();
                    response = asyncResult.Result;
                }
            }
            return response;
        }
        #endregion


        /// <summary>
        /// Returns null when no schema is loaded, the read result has no combined metadata, or none
        /// of the previous properties matches a schema field. Returns an empty list when the new
        /// metadata has no matching properties. Otherwise it adds one entry for each rule that
        /// fires on an enabled field with behavior, and one change can add both an On Change entry
        /// and an On Upgrade or On Downgrade entry.
        /// </summary>
        public List<ResponseChangeClassification> ValidateChangeUpgradeDowngrade(ReadMetadataResultItem prevProperties, WriteMetadataRequest newProperties)
        {
            List<SchemaItem> fields = this.schema?.SchemaItems;
            if (fields == null || prevProperties.CombinedMetadata == null)
                return null;

            SerializableMetadata previousMetadata = prevProperties.CombinedMetadata;
            SerializableMetadata newMetadata = newProperties.Metadata;

            // Both sides go through the same write manager lookup against the schema fields, so
            // old and new properties are matched in the same way.
            SerializableMetadataProperty[] oldMetadataProperty = this.writeManager.GetSerializableMetadataProperties(previousMetadata, fields);
            SerializableMetadataProperty[] newMetadataProperty = this.writeManager.GetSerializableMetadataProperties(newMetadata, fields);

            if (!oldMetadataProperty.Any())
                return null;


            List<ResponseChangeClassification> responses = new List<ResponseChangeClassification>();
            if (newMetadataProperty.Any())
            {
                //Fields should just be of the type SwagField
                foreach (SchemaItem field in fields.Where(f => f.HasBehavior && f.IsEnabled))
                {
                    // Names are matched without regard to case, so a property named "status" is
                    // checked against field "Status".
                    foreach (SerializableMetadataProperty newProperty in newMetadataProperty)
                    {
                        if (string.Equals(newProperty.Name, field.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A field with no previous value is skipped, so setting a value for
                            // the first time is never classified.
                            SerializableMetadataProperty oldProperty = GetMetadataProperty(oldMetadataProperty, field.Name);
                            if (oldProperty != null)
                            {
                                // Values missing from the field's value set give null, and
                                // CompareRank treats null as rank -1.
                                SchemaValue oldPropertyValue = GetRank(field, oldProperty.Value);
                                SchemaValue newPropertyValue = GetRank(field, newProperty.Value);
                                int rankCompare = CompareRank(oldPropertyValue, newPropertyValue);

                                // Rules are read only when OnChange is a Sequence whose first
                                // activity is a SimpleFieldChangedActivity; any other shape adds
                                // no entries for this field.
                                SimpleFieldChangedActivity udActivity = (field.BehaviorSettings?.OnChange as Sequence)?.Activities[0] as SimpleFieldChangedActivity;
                                if (udActivity != null)
                                {
                                    // Only literal expressions are read; any other expression
                                    // gives null and adds no entry. Only NotAllow and Warning are
                                    // reported.
                                    SimpleFieldChangedActivity.AllowLevel? changedValue = (udActivity.OnChange?.Expression as System.Activities.Expressions.Literal<SimpleFieldChangedActivity.AllowLevel>)?.Value;
                                    if (changedValue == SimpleFieldChangedActivity.AllowLevel.NotAllow ||
                                        changedValue == SimpleFieldChangedActivity.AllowLevel.Warning)
                                    {
                                        //Compare with Old Value
                                        if (rankCompare != 0)
                                            responses.Add(new ResponseChangeClassification()
                                            {
                                                Field = field,
                                                ChangeLevel = changedValue.Value,
                                                Activity = "On Change",
                                                Message = (udActivity.OnChangeMessage?.Expression as System.Activities.Expressions.Literal<string>)?.Value
                                            });
                                    }

                                    // Downgrade means the new value ranks lower than the old one,
                                    // which is when CompareRank returns -1.
                                    SimpleFieldChangedActivity.AllowLevel? downgradeValue = (udActivity.OnDowngrade?.Expression as System.Activities.Expressions.Literal<SimpleFieldChangedActivity.AllowLevel>)?.Value;
                                    if (downgradeValue == SimpleFieldChangedActivity.AllowLevel.NotAllow ||
                                        downgradeValue == SimpleFieldChangedActivity.AllowLevel.Warning)
                                    {
                                        //Compare with Old Value
                                        if (rankCompare == -1)
                                            responses.Add(new ResponseChangeClassification()
                                            {
                                                Field = field,
                                                ChangeLevel = downgradeValue.Value,
                                                Activity = "On Downgrade",
                                                Message = (udActivity.OnDowngradeMessage?.Expression as System.Activities.Expressions.Literal<string>)?.Value
                                            });
                                    }

                                    // Upgrade means CompareRank returns 1: a higher rank, or a
                                    // value that was known before and is now missing from the set.
                                    SimpleFieldChangedActivity.AllowLevel? upgradevalue = (udActivity.OnUpgrade?.Expression as System.Activities.Expressions.Literal<SimpleFieldChangedActivity.AllowLevel>)?.Value;
                                    if (upgradevalue == SimpleFieldChangedActivity.AllowLevel.NotAllow ||
                                        upgradevalue == SimpleFieldChangedActivity.AllowLevel.Warning)
                                    {
                                        //Compare with Old Value
                                        if (rankCompare == 1)
                                            responses.Add(new ResponseChangeClassification()
                                            {
                                                Field = field,
                                                ChangeLevel = upgradevalue.Value,
                                                Activity = "On Upgrade",
                                                Message = (udActivity.OnUpgradeMessage?.Expression as System.Activities.Expressions.Literal<string>)?.Value
                                            });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Entries keep field order first and then rule order: change, then downgrade, then
            // upgrade.
            return responses;
        }

        /// <summary>
        /// Returns -1, 0 or 1. A missing old value counts as rank -1, so old null and new rank 0
        /// gives 1. Old rank 2 and new rank 1 gives -1. A missing new value gives 1 when the old
        /// value existed, and 0 when both are missing.
        /// </summary>
        private static int CompareRank(SchemaValue previousValue, SchemaValue newValue)
        {
            var oldRank = (previousValue == null) ? -1 : previousValue.Rank;
            if (newValue != null)
            {
                if (newValue.Rank < oldRank)
                    return -1;

                if (newValue.Rank > oldRank)
                    return 1;
            }
            else if (previousValue != null) return 1;

            return 0;
        }

        /// <summary>
        /// Returns the first value in the field's value set whose text matches the property text,
        /// ignoring case. Only the property text is trimmed, so " High " matches "high" but a set
        /// value with spaces around it does not; null means no match.
        /// </summary>
        private static SchemaValue GetRank(SchemaItem field, object propertyValue)
        {
            foreach (SchemaValue value in field.SchemaValueSet.SchemaValues)
            {
                //Use case-insensitive comparison
                if (string.Equals(value.Value.ToString(), propertyValue.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search for the first property whose name matches the field name, ignoring case;
        /// null if none.
        /// </summary>
        private static SerializableMetadataProperty GetMetadataProperty(SerializableMetadataProperty[] oldProperties, string fieldName)
        {
            foreach (SerializableMetadataProperty property in oldProperties)
            {
                if (string.Equals(property.Name, fieldName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return property;
                }
            }
            return null;
        }
	}
}

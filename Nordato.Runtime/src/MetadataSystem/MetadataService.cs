using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.ServiceModel;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Exceptions;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Transforms;
using Nordato.Domain.Types.RmsProtection;
using Nordato.Runtime.Data;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataServices;
using Nordato.Runtime.MetadataSystem.Controllers;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.MetadataSystem.Data.SchemaSources;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.Properties;

namespace Nordato.Runtime.MetadataSystem
{
    /// <summary>
    /// Client for the remote metadata service.
    /// </summary>
    public class MetadataService : DisposableServiceClient<MetadataServices.IMetadataService>, IMetadataService, IMonitorableService, IMetadataTransformSource
    {
        #region Fields

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof (MetadataService));

        /// <summary>
        /// UserSetting key to use to store Favorites
        /// </summary>
        public const string UserSettingKeyFavorites = "Metadata_Favorites";

        /// <summary>
        /// The dataService.
        /// </summary>
        private readonly IDataService dataService;

        /// <summary>
        /// The value set provider.
        /// </summary>
        private readonly IValueSetProvider valueSetProvider;

        private FavoritesCollection favorites;
        private bool favoritesLoaded;
        private MetadataServiceHelper metadataServiceHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataService"/> class. 
        /// </summary>
        /// <param name="dataService">
        /// The data service.
        /// </param>
        /// <param name="valueSetProvider">
        /// The value Set Provider.
        /// </param>
        [Unity.InjectionConstructor]
        public MetadataService(IDataService dataService, IValueSetProvider valueSetProvider = null) :
            base ("MetadataServicePort", "MetadataService", 34340)
        {
            // Impersonation is set before any channel is created, so the remote calls run under
            // the caller's identity.
            this.SetImpersonationLevel(TokenImpersonationLevel.Impersonation);
            this.dataService = dataService;
            this.valueSetProvider = valueSetProvider;
            // The service starts out ready without contacting the remote side. Only VerifyIsReady
            // or a failed call can clear the flag.
            isReady = true;
        }

        #endregion

        #region IMonitorableService Members

        /// <summary>
        /// Description for ISReadyChanged event
        /// </summary>
        public event EventHandler IsReadyChanged;

        private bool isReady;

        #endregion

        #region Properties

        /// <summary> Gets the Favorites. </summary>
        public FavoritesCollection Favorites
        {
            get
            {
                // Since the client's favorites can't be set until asynchronous data has been retrieved, we are
                // lazy initializing the favorites at this time.
                this.EnsureFavoritesLoaded();
                return this.favorites;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the service is ready
        /// </summary>
        public bool IsReady
        {
            get { return this.isReady; }

            // Handlers run synchronously on the thread that sets the value. If a handler throws,
            // the error is only logged, so a faulty subscriber cannot break the service call that
            // changed readiness.
            set
            {
                // Only notify if a change has been made
                var oldIsReady = this.isReady;
                this.isReady = value;

                try
                {
                    // This compares against the value captured before assignment, so setting the
                    // same value twice raises the event only once.
                    if ((oldIsReady != this.isReady) && (this.IsReadyChanged != null))
                    {
                        this.IsReadyChanged(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ErrorMessages.HandlerFailedProcessingIsReadyChanged, ex);
                }
            }
        }

        #endregion

        /// <summary> Gets the schema. </summary>
        /// <param name="nameSpace"> Namespace of the container. </param>
        /// <param name="culture">   (Optional) the culture. </param>
        /// <returns> The schema. </returns>
        public Schema GetSchema(string nameSpace, CultureInfo culture = null)
        {
            // The culture argument is not passed to the helper here.
            return this.MetadataServiceHelper.GetSchema(nameSpace);
        }

        /// <summary> Gets schema view for target. </summary>
        /// <param name="targetId"> The target container identifier. </param>
        /// <param name="culture"> (Optional) the culture. </param>
        /// <returns> The schema view for target. </returns>
        [Obsolete("Use GetSchemaView instead")]
        public SchemaView GetSchemaViewForTargetId(Guid targetId, CultureInfo culture = null)
        {
            // targetId and culture are both ignored, so this always returns the default view.
            return this.GetSchemaView(null, fallbackToDefault: true, culture: null);
        }

        /// <summary>
        /// Gets the schema view. If viewId is null then the default view will be returned.
        /// </summary>
        /// <param name="viewId">The view id. If this is null, the default view will be returned.</param>
        /// <param name="fallbackToDefault">Whether to fallback to the default view if the specific viewId is not found. </param>
        /// <param name="culture">(Optional) the culture.</param>
        /// <returns>
        /// The schema view.
        /// </returns>
        public SchemaView GetSchemaView(Guid? viewId = default(Guid?), bool fallbackToDefault = true, CultureInfo culture = null)
        {
            return this.MetadataServiceHelper.GetSchemaView(viewId, fallbackToDefault, culture);
        }

        /// <summary>
        /// Creates a metadata container for a schema view corresponding to the schema targeted
        /// by the given file type Id.
        /// </summary>
        /// <param name="targetId">The file type ID.</param>
        /// <param name="culture">(Optional) the culture.</param>
        /// <returns>
        /// A container.
        /// </returns>
        public MetadataContainer CreateContainerForTargetId(Guid targetId, CultureInfo culture = null)
        {
            // targetId is not used. This always builds the container from the default view, with
            // defaults initialized.
            var schemaView = this.GetSchemaView(null, true, culture);
            if (schemaView != null)
            {
                return new MetadataContainer(schemaView, this, true);
            }
            throw new NoMatchesFoundException("No metadata schema matching your request could be found.");
        }

        /// <summary>
        /// Creates a metadata container for the schema view with the given identifier. If viewId is null then the schema for the
        /// default view will be used.
        /// </summary>
        /// <param name="viewId">The view id. If this is null, the default view will be returned.</param>
        /// <param name="fallbackToDefault">Whether to fallback to the default view if the specific viewId is not found. </param>
        /// <param name="culture">(Optional) the culture.</param>
        /// <param name="initializeWithDefaults">Whether or not to initialize default values when loading the metadata container</param>
        /// <returns>
        /// A MetadataContainer containing the view's fields and their default values.
        /// </returns>
        public MetadataContainer CreateContainerForView(Guid? viewId = default(Guid?), bool fallbackToDefault = true, CultureInfo culture = null, bool initializeWithDefaults = true)
        {
            Logger.DebugFormat("Creating metadata container for {0}view {1}", viewId == null ? "default " : string.Empty, viewId);
            var schemaView = this.GetSchemaView(viewId, fallbackToDefault, culture);
            if (schemaView != null)
            {
                return new MetadataContainer(schemaView, this, initializeWithDefaults);
            }

            throw new NoMatchesFoundException("No metadata schema matching your request could be found.");
        }

        /// <summary> Gets view used by container. </summary>
        /// <exception cref="ArgumentNullException">Thrown when one or more required arguments are
        /// null.</exception>
        /// <param name="container"> Name of the container. </param>
        /// <returns> The view used by container. </returns>
        public SchemaView GetViewUsedByContainer(MetadataContainer container)
        {
            container.CheckNotNull("container");

            SchemaView schemaView = null;

            // Containers driven by other controller types return null rather than throwing.
            var controller = container.Controller as SchemaBasedMetadataController;
            if (controller != null)
            {
                schemaView = controller.TargetView;
            }

            return schemaView;
        }

        /// <summary>
        /// Saves the Favorites of the current logged in user
        /// </summary>
        public void SaveCurrentFavorites()
        {
            try
            {
                // Reading Favorites first triggers the lazy load. Saving before anything was
                // loaded writes back what is stored, not an empty list.
                var key = FavoritesXmlSerializer.ToXmlString(this.Favorites);
                if (!this.favoritesLoaded)
                {
                    throw new InvalidOperationException("Stored favorites could not be read, so they were not overwritten.");
                }

                this.dataService.UpdateUserSetting(UserSettingKeyFavorites, key);
            }
            catch (Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service, while storing user favorites", e);
                }

                // Unlike the help-setting methods, a failed favorites save is passed on to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// Save Help Description Toggle
        /// </summary>
        /// <param name="toggle">
        /// The Help Description Button toggle value
        /// </param>
        public void SaveHelpDescriptionToggle(bool toggle)
        {
            try
            {
                // Failures are logged and swallowed, so the caller cannot tell whether the value
                // was saved.
                this.dataService.UpdateUserSetting("Metadata_HelpDescriptionButtonToggle", toggle.ToString());
            }
            catch (Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service, while saving Help description toggle", e);
                }
            }
        }

        /// <summary>
        /// Get Help Description Toggle
        /// </summary>
        /// <returns>
        /// Help Description Button toggle value
        /// </returns>
        public bool GetHelpDescriptionToggle()
        {
            bool helpDescriptionToggle = false;

            try
            {
                string userSetting = this.dataService.GetUserSetting("Metadata_HelpDescriptionButtonToggle");

                // A missing or empty setting means the toggle defaults to on. A stored value that
                // does not parse as a bool yields false, because TryParse sets the out value to
                // false on failure.
                if (string.IsNullOrEmpty(userSetting))
                {
                    helpDescriptionToggle = true;
                }
                else
                {
                    bool.TryParse(userSetting, out helpDescriptionToggle);
                }
            }
            catch (Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service, while getting Help description toggle", e);
                }
            }

            // A failed lookup also returns false, unlike a setting that is simply missing.
            return helpDescriptionToggle;
        }

        /// <summary>
        /// Saves the Help Description text.
        /// </summary>
        /// <param name="userOptionsMenuDescription">
        /// The Help Description Button text.
        /// </param>
        public void SaveHelpDescription(string userOptionsMenuDescription)
        {
            try
            {
                this.dataService.UpdateUserSetting("Metadata_HelpDescriptionButtonText", userOptionsMenuDescription);
            }
            catch (Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service, while saving Help description text", e);
                }
            }
        }

        /// <summary> Gets the Help Description text. </summary>
        /// <returns> String Help Description Text</returns>
        public string GetHelpDescription()
        {
            var userOptionsMenuDescription = string.Empty;

            try
            {
                // If the lookup throws, the result stays an empty string. Otherwise the setting's
                // value is returned as is, which may be null.
                userOptionsMenuDescription = this.dataService.GetUserSetting("Metadata_HelpDescriptionButtonText");
            }
            catch (Exception e)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service, while getting Help description text", e);
                }
            }

            return userOptionsMenuDescription;
        }
        
        /// <summary>
        /// Pings the remote metadata service and updates <see cref="IsReady"/> accordingly.
        /// </summary>
        public void VerifyIsReady()
        {
            // Each ping uses a fresh channel, the same as the data calls below.
            this.CheckForIsDisposed(this.GetType());

            IClientChannel channel = null;
            try
            {
                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();
                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    service.Ping(new PingRequest());
                }

                // The ready state is set before Close, so a failure while closing still lands in
                // the catch and sets IsReady back to false.
                this.IsReady = true;
                channel.Close();
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }
                
                // Any other failure also marks the service as not ready and is rethrown.
                this.IsReady = false;
                var message = "An " + ex.GetType().FullName + " was caught when calling Ping in " +
                this.GetType().FullName + ".";
                if (channel != null)
                {
                    channel.Abort();
                }

                throw this.CreateRuntimeException(message, ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary>
        /// This loads until a read succeeds. The collection is assigned before the remote read, so
        /// if the read fails, the empty collection is returned and the load is retried on the next
        /// access. Stored data that cannot be parsed counts as read.
        /// </summary>
        private void EnsureFavoritesLoaded()
        {
            try
            {
                if (!this.favoritesLoaded)
                {
                    if (this.favorites == null)
                    {
                        this.favorites = new FavoritesCollection();
                    }

                    string favoritesString = this.dataService.GetUserSetting(UserSettingKeyFavorites);
                    this.favoritesLoaded = true;

                    FavoritesCollection favoritesCollection = null;
                    try
                    {
                        // Bad or unparsable stored XML is logged and ignored, and the user then
                        // sees no favorites. MigrateFrom40 is not tried here.
                        favoritesCollection = FavoritesXmlSerializer.FromXmlString(favoritesString);
                    }
                    catch (Exception ex)
                    {
                        if (Logs.Metadata.IsErrorEnabled)
                        {
                            Logs.Metadata.Error("Error in Metadata Proxy Service while getting logged-in user schema favorites (1)", ex);
                        }
                    }

                    if (favoritesCollection != null)
                    {
                        // Existing entries are copied into the same instance rather than replacing
                        // it, so the reference already held in this field is kept.
                        this.favorites.Clear();

                        foreach (Favorite favorite in favoritesCollection)
                        {
                            this.favorites.Add(favorite);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error in Metadata Proxy Service while getting logged-in user schema favorites", ex);
                }
            }
        }
        
        /// <summary>
        /// Can be removed when clients have all had a chance to resave their favorites (or we've put in a migration for favorites in user settings)
        /// </summary>
        [Obsolete("Can be removed when clients have all had a chance to resave their favorites (or we've put in a migration for favorites in user settings)")]
        internal static FavoritesCollection MigrateFrom40(string favoritesString)
        {
            // Rewrites the old namespace before parsing so the old XML can be read by the current
            // serializer. This expects a non-null string.
            favoritesString = favoritesString.Replace(@"http://schemas.vendor.example/enterprise/metadata", @"http://metadata.example/ent/ws/1/d/metadata");

            var oldFavorites = FavoritesXmlSerializer.FromXmlString(favoritesString);

            if (Logs.Metadata.IsErrorEnabled)
            {
                // This is logged at Debug, but only when Error logging is enabled.
                Logs.Metadata.Debug("Error in Metadata Proxy Service, while getting logged-in user schema favorites");
            }

            return oldFavorites;
        }

        /// <summary>
        /// Gets the metadataServiceHelper, if it doesn't exist - Creates a new instance of MetadataServiceHelper
        /// </summary>
        private MetadataServiceHelper MetadataServiceHelper
        {
            get
            {
                // Created on first use, not in the constructor, and with no locking. Concurrent
                // first calls may each build a helper.
                return this.metadataServiceHelper ?? (this.metadataServiceHelper = new MetadataServiceHelper(this.dataService, this.valueSetProvider));
            }
        }

        public static void ApplyValueDisablingRules(SchemaView schemaView)
        {
            Nordato.Runtime.MetadataSystem.MetadataServiceHelper.ApplyValueDisablingRules(schemaView);
        }

        public static void RemoveDisabledFieldsAndValues(SchemaView view)
        {
            Nordato.Runtime.MetadataSystem.MetadataServiceHelper.RemoveDisabledFieldsAndValues(view);
        }

        public IMetadataTransform GetMetadataTransform(SchemaView targetView)
        {
            // targetView must be non-null with a Schema. The transform maps field values using
            // that schema's mappings.
            var mappings = targetView.Schema.SchemaFieldValueMappings;
            var transform = new MetadataMappingTransform(mappings, targetView);

            return transform;
        }

        /// <summary>
        /// The read metadata.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="ReadMetadataResponse"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The request is null.
        /// </exception>
        public ReadMetadataResponse ReadMetadata(ReadMetadataRequest request)
        {
            this.CheckForIsDisposed(this.GetType());

            if (request == null)
            {
                throw new ArgumentNullException("request", "The metadata request should never be null.");
            }

            // This is stamped on the caller's request object, overwriting any earlier value. It is
            // the time shown in every failure message below.
            request.RequestReceivedAt = DateTime.UtcNow;

            IClientChannel channel = null;
            try
            {
                ReadMetadataResponse response;                

                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();
                using(RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    // The policy init must run inside the same operation context scope, before the
                    // read, so that the read is processed for request.ServiceUser.
                    service.InitPolicyRequest(new MetadataInitRequest() { ServiceUser = request.ServiceUser });
                    response = service.ReadMetadata(request);
                }

                channel.Close();

                return response;
            }
            catch (FaultException<ServiceFault> fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    // After a fault the channel can still be closed normally. Other exceptions
                    // leave it unusable, so the general catch uses Abort instead.
                    channel.Close();
                }

                var message = string.Format(
                    "An exception was thrown when processing metadata read request received at {0} for files {1}\n{2}\nMessage={3}\nExceptionType={4}.", 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)), 
                    fe,
                    fe.Detail.ErrorMessage,
                    fe.Detail.ExceptionType); 

                throw this.CreateRuntimeException(message, fe);
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                var message = string.Format(
                    "A FaultException was thrown when processing metadata read request received at {1} for files {2}\n{0}", 
                    fe, 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));                
                
                throw this.CreateRuntimeException(message, fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }
                
                var message = string.Format(
                    "An exception was thrown when processing metadata read request received at {1} for files {2}\n{0}", 
                    ex, 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));                
                
                throw this.CreateRuntimeException(message, ex);
            }
            finally
            {
                // Dispose runs on every path, including after Close or Abort above, so each call
                // opens and releases its own channel.
                if (channel != null)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary>
        /// The read metadata async.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="ReadMetadataResponse"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The request is null.
        /// </exception>
        public ReadMetadataResponse ReadMetadataAsync(ReadMetadataRequest request)
        {
            this.CheckForIsDisposed(this.GetType());

            if (request == null)
            {
                throw new ArgumentNullException("request", "The metadata request should never be null.");
            }

            request.RequestReceivedAt = DateTime.UtcNow;

            IClientChannel channel = null;
            try
            {
                ReadMetadataResponse response;

                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();
                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    service.InitPolicyRequest(new MetadataInitRequest() { ServiceUser = request.ServiceUser });
                    // This blocks until the response arrives. The only difference from
                    // ReadMetadata is the remote operation called. It has no separate typed-fault
                    // branch, so ServiceFault details are not added to the message.
                    response = service.ReadMetadataAsync(request);
                }

                channel.Close();

                return response;
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                var message = string.Format(
                    "An FaultException was thrown when processing metadata read request received at {1} for files {2}\n{0}", fe,
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));                
                
                throw this.CreateRuntimeException(message, fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }
                
                var message = string.Format(
                    "An exception was thrown when processing metadata read request received at {1} for files {2}\n{0}", 
                    ex, 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath))); 
                
                throw this.CreateRuntimeException(message, ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary>
        /// The write metadata.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="WriteMetadataResponse"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The request is null.
        /// </exception>
        public WriteMetadataResponse WriteMetadata(WriteMetadataRequest request)
        {
            this.CheckForIsDisposed(this.GetType());

            if (request == null)
            {
                throw new ArgumentNullException("request", "The metadata request should never be null.");
            }

            request.RequestReceivedAt = DateTime.UtcNow;

            IClientChannel channel = null;
            try
            {
                WriteMetadataResponse response;

                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();

                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    service.InitPolicyRequest(new MetadataInitRequest() { ServiceUser = request.ServiceUser });
                    response = service.WriteMetadata(request);
                }

                channel.Close();

                return response;
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }
                
                // The text says "read" for a write request. Keep that in mind when searching logs
                // for write failures.
                var message = string.Format(
                    "An FaultException was thrown when processing metadata read request received at {1} for files {2}\n{0}", fe,
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));                
                
                throw this.CreateRuntimeException(message, fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }

                var message = string.Format(
                    "An exception was thrown when processing metadata read request received at {1} for files {2}\n{0}", 
                    ex, 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));  
                
                throw this.CreateRuntimeException(message, ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary>
        /// The write metadata async.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <returns>
        /// The <see cref="WriteMetadataResponse"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The request is null.
        /// </exception>
        public WriteMetadataResponse WriteMetadataAsync(WriteMetadataRequest request)
        {
            this.CheckForIsDisposed(this.GetType());

            if (request == null)
            {
                throw new ArgumentNullException("request", "The metadata request should never be null.");
            }

            request.RequestReceivedAt = DateTime.UtcNow;

            IClientChannel channel = null;
            try
            {
                WriteMetadataResponse response;

                var service = this.CreateService();
                channel = service as IClientChannel;
                
                channel.Open();
                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    service.InitPolicyRequest(new MetadataInitRequest() { ServiceUser = request.ServiceUser });
                    response = service.WriteMetadataAsync(request);
                }

                channel.Close();

                return response;
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                var message = string.Format(
                    "An FaultException was thrown when processing metadata read request received at {1} for files {2}\n{0}", fe,
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));
                
                throw this.CreateRuntimeException(message, fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }

                var message = string.Format(
                    "An exception was thrown when processing metadata read request received at {1} for files {2}\n{0}", 
                    ex, 
                    request.RequestReceivedAt,
                    (request.Targets == null) ? "null" : string.Join(", ", request.Targets.Select(x => x.LocalPath)));
                
                throw this.CreateRuntimeException(message, ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary> Applies the template to the specified file. </summary>
        /// <exception cref="Nordato.Domain.Types.Exceptions.EncryptionFailedException">Failed to apply
        /// RMS Template</exception>
        /// <param name="filePath"> Full pathname of the file. </param>
        /// <param name="templateName">Name of the template to apply.</param>
        /// <param name="forcePFile">Whether to force a pfile.</param>
        /// <returns> The encrypted pathname. </returns>
        public string ApplyRmsTemplate(string filePath, string templateName, bool forcePFile)
        {
            this.CheckForIsDisposed(this.GetType());

            string encryptedFilePath = null;

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found", filePath);
            }

            IClientChannel channel = null;
            try
            {
                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();

                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    var response = service.ApplyRms(new ApplyRmsRequest { FilePath = filePath, TemplateName = templateName, ForcePfile = forcePFile});

                    // The retry is triggered only by a RequestError whose message contains this
                    // exact text. Any other wording or result code skips the template download and
                    // goes straight to the success check below. ErrorMessage is assumed non-null
                    // when the code is RequestError.
                    if (response.ResultCode == EncryptionResultCode.RequestError &&
                        response.ErrorMessage.Contains("Failed to get RMS templates."))
                    {
                        Logger.WarnFormat(
                            "ApplyRms returned an error or no templates were found. Downloading templates. Error={0}",
                            response.ErrorMessage);
                        // Templates are fetched at most once per call. The second ApplyRms result
                        // is final, whether or not the download worked.
                        this.DownloadTemplates();
                        Logger.Warn("Template Downloader appears to have worked. Calling ApplyRms again.");
                        response = service.ApplyRms(new ApplyRmsRequest { FilePath = filePath, TemplateName = templateName,
                                ForcePfile = forcePFile });
                    }

                    // This exception is thrown inside the try, so the general catch below wraps it
                    // in an EncryptionFailedException. Callers therefore see
                    // EncryptionFailedException even though a DecryptionFailedException is created
                    // here.
                    if (response.ResultCode !=  EncryptionResultCode.Success)
                    {
                        throw new DecryptionFailedException("Failed to apply RMS Template to \"" + filePath + "\"", new Uri(filePath, UriKind.Absolute), new SystemException(response.ErrorMessage));
                    }

                    encryptedFilePath = response.EncryptedFilePath;
                }

                channel.Close();
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                throw new EncryptionFailedException("Failed to apply RMS Template to \"" + filePath + "\"", new Uri(filePath, UriKind.Absolute), fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }

                throw new EncryptionFailedException("Failed to apply RMS Template to \"" + filePath + "\"", new Uri(filePath, UriKind.Absolute), ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }

            return encryptedFilePath;
        }

        /// <summary> Removes the RMS Template. </summary>
        /// <param name="filePath"> Full pathname of the file. </param>
        /// <returns> The decrypted pathname. </returns>
        /// <exception cref="Nordato.Domain.Types.Exceptions.DecryptionFailedException">Failed to
        /// remove RMS Template</exception>
        public string RemoveRms(string filePath)
        {
            string decryptedFilePath = null;

            this.CheckForIsDisposed(this.GetType());

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found", filePath);
            }

            IClientChannel channel = null;
            try
            {
                var service = this.CreateService();
                channel = service as IClientChannel;

                channel.Open();
                using (RuntimeOperationContext.CreateOperationContextScope(channel))
                {
                    var response = service.RemoveRms(new RemoveRmsRequest { FilePath = filePath });
                    // The retry rule matches ApplyRmsTemplate: only a RequestError with this exact
                    // message triggers one template download and one second call.
                    if (response.ResultCode == DecryptionResultCode.RequestError &&
                        response.ErrorMessage.Contains("Failed to get RMS templates."))
                    {
                        Logger.WarnFormat(
                            "RmoveRms returned an error or no templates were found. Downloading templates. Error={0}",
                            response.ErrorMessage);
                        this.DownloadTemplates();
                        Logger.Warn("Template Downloader appears to have worked. Calling RmoveRms again.");
                        response = service.RemoveRms(new RemoveRmsRequest { FilePath = filePath });
                    }

                    if (response.ResultCode != DecryptionResultCode.Success)
                    {
                        throw new DecryptionFailedException("Failed to remove RMS Template from \"" + filePath + "\"",
                            new Uri(filePath, UriKind.Absolute), new SystemException(response.ErrorMessage));
                    }

                    decryptedFilePath = response.DecryptedFilePath;
                }

                channel.Close();
            }
            catch (CryptographyException)
            {
                throw;
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                throw new DecryptionFailedException("Failed to remove RMS Template from \"" + filePath + "\"",
                    new Uri(filePath, UriKind.Absolute), fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }

                throw new DecryptionFailedException("Failed to remove RMS Template from \"" + filePath + "\"", new Uri(filePath, UriKind.Absolute), ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }

            return decryptedFilePath;
        }

        /// <summary> Gets the RMS File Properties. </summary>
        /// <param name="filePath"> Full pathname of the file. </param>
        /// <param name="getTemplateName"> bool whether template name required. </param>
        /// <returns> The RMS protection info for the given file. </returns>
        /// <exception cref="Nordato.Domain.Types.Exceptions.DecryptionFailedException">Failed to
        /// Get RMS File Properties</exception>
        public RmsProtectionInfo GetRmsProtectionInfo(string filePath, bool getTemplateName)
        {
            // This is built before the disposal and file checks, so it is returned unchanged when
            // the channel branch below is skipped.
            var rmsProtectionInfo = new RmsProtectionInfo();

            this.CheckForIsDisposed(this.GetType());

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File not found", filePath);
            }

            IClientChannel channel = null;
            try
            {
                var service = this.CreateService();
                channel = service as IClientChannel;

                // If the created service is not an IClientChannel, nothing is called at all. The
                // method then returns a default RmsProtectionInfo, as if the file had no
                // protection.
                if (channel != null)
                {
                    channel.Open();
                    using (RuntimeOperationContext.CreateOperationContextScope(channel))
                    {
                        var response = service.GetRmsProtectionInfo(new RmsFilePropertiesRequest
                        {
                            FilePath = filePath, GetTemplateName = getTemplateName
                        });
                        // A non-success result is thrown inside the try and is caught by the
                        // general catch, which wraps it again in a DecryptionFailedException with
                        // the first one as the inner exception.
                        if (response.ResultCode != DecryptionResultCode.Success)
                        {
                            throw new DecryptionFailedException(
                                "Failed to Get RMS File Properties from \"" + filePath + "\"",
                                new Uri(filePath, UriKind.Absolute), new SystemException(response.ErrorMessage));
                        }
                        
                        rmsProtectionInfo.HasRmsProtection = response.HasRmsProtection;
                        rmsProtectionInfo.RmsTemplateName = response.RmsTemplateName;
                    }

                    channel.Close();
                }
            }
            catch (FaultException fe)
            {
                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", fe);
                }

                if (channel != null)
                {
                    channel.Close();
                }

                throw new DecryptionFailedException("Failed to Get RMS Properties from \"" + filePath + "\"",
                    new Uri(filePath, UriKind.Absolute), fe);
            }
            catch (Exception ex)
            {
                // If remote doesn't exist, then take that to mean that ping response is false.
                if (ex is EndpointNotFoundException)
                {
                    this.IsReady = false;
                }

                if (Logs.Metadata.IsErrorEnabled)
                {
                    Logs.Metadata.Error("Error", ex);
                }

                if (channel != null)
                {
                    channel.Abort();
                }

                throw new DecryptionFailedException("Failed to Get RMS Properties from \"" + filePath + "\"",
                    new Uri(filePath, UriKind.Absolute), ex);
            }
            finally
            {
                if (channel != null)
                {
                    channel.Dispose();
                }
            }

            return rmsProtectionInfo;
        }

        /// <summary> Downloads the templates. </summary>
        private void DownloadTemplates()
        {
            // Let's try to get the templates.
            try
            {
                // The downloader is expected beside this assembly, not in the working directory.
                // Any failure here is only logged, so the caller goes on to retry the remote call
                // and reports that call's result instead.
                var templateDownloaderPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    "NordatoRMSTemplatesDownloader.exe");
                var startInfo = new ProcessStartInfo { UseShellExecute = false, RedirectStandardOutput = true, 
                    FileName = templateDownloaderPath };

                var process = new Process { StartInfo = startInfo };
                process.Start();
                // Standard output is redirected and drained before waiting, so a downloader that
                // writes more than the pipe buffer does not block. There is no timeout on this wait.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                Logger.Error("Error downloading templates", ex);
            }
        }
    }
}

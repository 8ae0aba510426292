/*
 * Loads and caches the logged-in user's metadata configuration through an IDataService, then
 * serves schemas and schema views from it. EnsureConfiguration runs under a lock. It reuses the
 * cached response unless the data service reports a change since the cached timestamps. Otherwise
 * it fetches the configuration again for the current UI language, prepares each schema and checks
 * that a default schema has a default view. GetSchema and GetSchemaView call EnsureConfiguration
 * first and then read Configuration, while view resolution goes to a lazily created
 * MetadataSchemaViewHelper built from the optional value set provider.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime.Data;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataSystem.Data.SchemaSources;
using System;
using System.Linq;
#pragma warning disable 1591

using System.Globalization;
namespace Nordato.Runtime.MetadataSystem
{
    internal class MetadataServiceHelper
    {
        static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(MetadataServiceHelper));

        readonly IDataService dataService;
        readonly IValueSetProvider valueSetProvider;

        MetadataSchemaViewHelper metadataSchemaViewHelper;
        /// <summary>
        /// Holds the last fetched response; Configuration reads through it, so null here means no
        /// configuration is available.
        /// </summary>
        ConfigurationResponse<TmiConfiguration> configurationResponse;

        readonly object syncLock = new object();

        /// <summary>
        /// valueSetProvider may be null; it is only handed to MetadataSchemaViewHelper.
        /// </summary>
        public MetadataServiceHelper(IDataService dataService,
            IValueSetProvider valueSetProvider = null)
        {
            if (dataService == null)
                throw new ArgumentNullException("dataService");

            this.dataService = dataService;
            this.valueSetProvider = valueSetProvider;
        }

        internal TmiConfiguration Configuration
        {
            get
            {
                return configurationResponse != null
                    ? configurationResponse.ProductConfiguration
                    : null;
            }
        }

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        MetadataSchemaViewHelper MetadataSchemaViewHelper
        {
            get
            {
                return metadataSchemaViewHelper ??
                    (metadataSchemaViewHelper = new MetadataSchemaViewHelper(valueSetProvider));
            }
        }

        #region "Methods Public - Authenticated"

        /// <summary>
        /// These static wrappers forward to static helper methods and need no loaded configuration.
        /// </summary>
        internal static void ApplyValueDisablingRules(SchemaView view)
        {
            MetadataSchemaViewHelper.ApplyValueDisablingRules(view);
        }

        internal static void RemoveDisabledFieldsAndValues(SchemaView view)
        {
            MetadataSchemaViewHelper.RemoveDisabledFieldsAndValues(view);
        }

        internal void EnsureConfiguration()
        {
            // The lock serializes the change check and the replacement of configurationResponse
            // for all callers of this instance.
            lock (syncLock)
            {
                var useCachedResponse = Configuration != null;

                if (useCachedResponse)
                {
                    // If the change check throws, the error is logged and useCachedResponse stays
                    // true, so the cached configuration keeps being used.
                    try
                    {
                        // Sends the product, the configuration's LastModified, and the container
                        // id and timestamp; Guid.Empty and DateTime.MinValue are passed when no
                        // response exists.
                        useCachedResponse = Configuration != null
                            ? !dataService.HasConfigurationChanged(
                                Configuration.Product.NordatoProduct, Configuration.LastModified,
                                configurationResponse == null ? Guid.Empty : configurationResponse.ConfigContainerId,
                                configurationResponse == null ? DateTime.MinValue : configurationResponse.ConfigContainerLastModified)
                            : false;
                    }
                    catch (Exception ex)
                    {
                        if (Nordato.Runtime.Logging.Logs.Metadata.IsErrorEnabled)
                        {
                            Nordato.Runtime.Logging.Logs.Metadata
                                .Error("Error when checking if configuration has changed since previously loaded configuration's last modified date time stamp.", ex);
                        }
                    }
                }

                if (useCachedResponse == false)
                {
                    Logger.Debug("Retrieving configuration started.");
                    try
                    {
                        // Requested for the two-letter ISO language of the current UI culture, for
                        // example "en" for en-US. The new response replaces the cache before
                        // validation, so it stays cached even if a check below throws.
                        configurationResponse = dataService
                            .GetLoggedInUserConfiguration<TmiConfiguration>(NordatoProduct.MetadataSystem,
                            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

                        Schema schema = null;

                        if (Configuration != null)
                        {
                            // All is used only for its side effect; the lambda always returns
                            // true, so All never stops early and every schema is prepared.
                            Configuration.Schemas.All(n =>
                            {
                                n.PrepareForUse();
                                return true;
                            });

                            // determine the default schema:

                            schema = Configuration.Schemas.FirstOrDefault(n => n.IsDefault);
                        }

                        // A default view is required only when a default schema exists; without a
                        // default schema no view check is made.
                        if (schema != null)
                        {
                            var view = schema.SchemaViews?.FirstOrDefault(n => n.IsDefault);
                            if (view == null)
                                throw new Exception("A default schema and view were not found.");
                        }

                        Logger.Debug("Retrieving configuration completed.");
                        return;
                    }
                    catch (Exception ex)
                    {
                        if (Nordato.Runtime.Logging.Logs.Metadata.IsErrorEnabled)
                        {
                            Nordato.Runtime.Logging.Logs.Metadata
                                .Error("Error in Metadata Proxy Service, while getting logged-in user schema.", ex);
                        }
                    }
                }
                else
                {
                    Logger.Debug("Using cached configuration.");
                }
            }
        }

        /// <summary>
        /// Matches NamespaceUri with object.Equals, which is an exact, case-sensitive string
        /// comparison, and returns null when nothing matches. It reads Configuration.Schemas
        /// directly, so this throws if no configuration could be loaded.
        /// </summary>
        internal Schema GetSchema(string nameSpace)
        {
            EnsureConfiguration();

            return Configuration.Schemas.Where(n => object.Equals(n.NamespaceUri, nameSpace)).
                FirstOrDefault();
        }

        /// <summary>
        /// The view id, the fallback flag and the culture are passed to the helper unchanged,
        /// together with the current Configuration.
        /// </summary>
        internal SchemaView GetSchemaView(Guid? viewId = null,
            bool fallbackToDefault = true, CultureInfo culture = null)
        {
            EnsureConfiguration();

            return MetadataSchemaViewHelper.GetSchemaView(Configuration, viewId,
                fallbackToDefault, culture);
        }

        #endregion
    }
}

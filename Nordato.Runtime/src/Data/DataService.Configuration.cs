#pragma warning disable 1591

namespace Nordato.Runtime.Data
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Runtime.DataServices;
    using Nordato.Common;
    using Nordato.Runtime.Logging;

    /// <summary>
    /// The configuration calls of the data service, each made through its IClientDataService
    /// operation in the same way as the user setting calls.
    /// </summary>
    public partial class DataService
    {
        /// <summary>
        /// Delegates to the shared private method. The name given is used for timing and for
        /// HandleException, and the lambda picks which service operation receives the request.
        /// </summary>
        public ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(NordatoProduct product, string languageCode) where T : ProductConfiguration
        {
            return this.GetLoggedInUserConfiguration<T>(product, languageCode, "GetLoggedInUserConfiguration", (s, r) => s.GetLoggedInUserConfigurationByProduct(r));
        }

        /// <summary>
        /// Same flow as GetLoggedInUserConfiguration. Only the service operation and the operation
        /// name passed for timing and error handling differ.
        /// </summary>
        public ConfigurationResponse<T> GetLoggedInUserConfigurationAndRetrieveAllConfigurations<T>(NordatoProduct product, string languageCode) where T : ProductConfiguration
        {
            return this.GetLoggedInUserConfiguration<T>(product, languageCode, "GetLoggedInUserConfigurationAndRetrieveAllConfigurations", (s, r) => s.GetLoggedInUserConfigurationByProductAndRetrieveAllConfigurations(r));
        }

        /// <summary>
        /// Returns null on a handled failure. Also returns null when the returned configuration is
        /// not a T, because of the as cast.
        /// </summary>
        public T GetGlobalConfiguration<T>(NordatoProduct product) where T : ProductConfiguration
        {
            Stopwatch sw = Logs.Configuration.StartTimer("GetGlobalConfiguration");
            Logs.Configuration.InfoFormat("Getting global configuration for {0}", product);

            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new GetGlobalConfigurationRequest
            {
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                Product = product,
                ConfigurationVersion = ConfigurationVersion.V1,
            };

            T result = null;
            IClientChannel dataClient = null;
            try
            {
                GetGlobalConfigurationResponse serviceResult;
                var dataService = this.channelHelper.CreateService();
                dataClient = dataService as IClientChannel;
                using (this.channelHelper.CreateContext(dataClient))
                {
                    serviceResult = dataService.GetGlobalConfiguration(request);
                }

                // Close runs before the result is read, so a faulting close lands in the catch and
                // the channel is aborted instead.
                if (dataClient != null)
                {
                    dataClient.Close();
                }

                this.IsReady = true;
                // A configuration of another type becomes null here rather than throwing.
                result = serviceResult.Configuration as T;
            }
            catch (Exception ex)
            {
                this.channelHelper.HandleException(ex, request.RequestReceivedAt, request.ServiceUser, "GetGlobalConfiguration", this);
                if (dataClient != null)
                {
                    // Abort rather than Close after a failure, because Close on a faulted WCF
                    // channel throws.
                    dataClient.Abort();
                }
            }
            finally
            {
                if (dataClient != null)
                {
                    // Runs on both paths, after either Close or Abort has already been called.
                    dataClient.Dispose();
                }

                Logs.Configuration.StopTimer("GetGlobalConfiguration", sw);
            }

            return result;
        }

        /// <summary>
        /// Shared body of both logged-in user calls. Returns null on a handled failure. Otherwise
        /// it returns a response even when the configuration is not a T, with only that field null.
        /// </summary>
        private ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(
            NordatoProduct product,
            string languageCode,
            string operationName,
            Func<IClientDataService, GetLoggedInUserConfigurationByProductRequest, GetLoggedInUserConfigurationByProductResponse> operation)
            where T : ProductConfiguration
        {
            Stopwatch sw = Logs.Configuration.StartTimer(operationName);
            Logs.Configuration.InfoFormat("Getting configuration for {0} in language {1}", product, languageCode);

            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new GetLoggedInUserConfigurationByProductRequest
            {
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                LoggedInUser = Environment.UserDomainName + @"\" + Environment.UserName,
                LanguageCode = languageCode,
                Product = product,
            };

            ConfigurationResponse<T> result = null;
            IClientChannel dataClient = null;
            try
            {
                GetLoggedInUserConfigurationByProductResponse serviceResult;
                var dataService = this.channelHelper.CreateService();
                dataClient = dataService as IClientChannel;
                using (this.channelHelper.CreateContext(dataClient))
                {
                    serviceResult = operation(dataService, request);
                }

                if (dataClient != null)
                {
                    dataClient.Close();
                }

                this.IsReady = true;
                // Built only after Close succeeded, so a close failure yields null rather than a
                // partly filled response.
                result = new ConfigurationResponse<T>(
                    serviceResult.ConfigContainerId,
                    serviceResult.ConfigContainerLastModified,
                    serviceResult.ConfigContainerName,
                    serviceResult.Configuration as T,
                    serviceResult.LicenseSummary,
                    serviceResult.ErrorCode);
            }
            catch (Exception ex)
            {
                this.channelHelper.HandleException(ex, request.RequestReceivedAt, request.ServiceUser, operationName, this);
                if (dataClient != null)
                {
                    dataClient.Abort();
                }
            }
            finally
            {
                if (dataClient != null)
                {
                    dataClient.Dispose();
                }

                Logs.Configuration.StopTimer(operationName, sw);
            }

            return result;
        }
    }
}

#pragma warning restore 1591

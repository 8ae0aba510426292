#pragma warning disable 1591

namespace Nordato.Runtime.Data
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using Nordato.Runtime.DataServices;
    using Nordato.Runtime.Monitoring;
    using Nordato.Common;
    using Microsoft.Win32;
    using Properties;
    using System.Diagnostics;
    using Nordato.Runtime.Logging;
    using Unity;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Licensing;
    
    /// <summary>
    /// Allows for the caller to get user settings
    /// </summary>
    public partial class DataService : IDataService
    {
        /// <summary>
        /// Used for the readiness-handler failure and the registry lookup messages; per-call timing
        /// and info logging go to Logs.Configuration instead.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DataService));

        /// <summary>
        /// Owns the connection: it creates proxies, supplies call contexts, handles exceptions and
        /// reports readiness. Dispose sets it to null.
        /// </summary>
        private ChannelHelperBase<IClientDataService> channelHelper;

        /// <summary>
        /// Backing field for IsReady. Both constructors start it at true, so the service counts as
        /// reachable until VerifyIsReady fails or the helper reports otherwise.
        /// </summary>
        private bool isReady;

        [InjectionConstructor]
        public DataService()
        {
            // Connects through an internal channel helper, given a port setting name, a service
            // name, the value 34310, the general log and the resolver that turns ServiceFault
            // details into FaultExceptionDetail.
            channelHelper = new InternalChannelHelper<IClientDataService>(
                "SettingsServicePort",
                "DataService",
                34310,
                Logs.General,
                new DataServiceFaultExceptionResolver());

            // Subscribed before any call is made, so readiness reported by the helper reaches
            // IsReady and its event from the start.
            channelHelper.OnServiceReadinessChanged += ChannelHelperOnOnServiceReadinessChanged;

            this.isReady = true;
        }

        /// <summary>
        /// Wraps a caller-supplied IClientDataService and its channel information in an external
        /// channel helper. Both arguments are required, and null throws ArgumentNullException.
        /// </summary>
        public DataService(IClientDataService dataService, IChannelInformation channelInformation)
        {
            if (dataService == null)
            {
                throw new ArgumentNullException("dataService");
            }

            if (channelInformation == null)
            {
                throw new ArgumentNullException("channelInformation");
            }

            channelHelper = new ExternalChannelHelper<IClientDataService>(dataService, channelInformation, Logs.General, new DataServiceFaultExceptionResolver());
            channelHelper.OnServiceReadinessChanged += ChannelHelperOnOnServiceReadinessChanged;

            this.isReady = true;
        }

        /// <summary>
        /// Occurs when the IsReady property value changes
        /// </summary>
        public event EventHandler IsReadyChanged;

        #region Setters/Getters

        /// <summary>
        /// determines whether the service is ready for messages
        /// </summary>
        public bool IsReady 
        {
            get
            {
                return this.isReady;
            }
            // Raises IsReadyChanged only on a real transition: setting true when the value is
            // already true does nothing. Exceptions from handlers are logged and swallowed, so a
            // throwing subscriber cannot break the remote call that set the value.
            set
            {
                bool wasReady = this.isReady;
                this.isReady = value;

                try
                {
                    if ((wasReady != this.isReady) && (IsReadyChanged != null))
                    {
                        IsReadyChanged(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ErrorMessages.HandlerFailedProcessingIsReadyChanged, ex);
                }
            }
        }

        /// <summary>
        /// Looks up a service URI in HKEY_LOCAL_MACHINE under the policy path. A registryKey of
        /// "EmailTargetingUriTemplate", in any letter case, reads that value; any other key, e.g.
        /// "foo", reads ConfigFileURI. Returns null when the path or value is missing or the value
        /// is not a valid absolute URI. A null registryKey throws once the path is found.
        /// </summary>
        public static Uri GetConfigurationSharedLocation(string registryKey)
        {
            // Client context registry name :
            // "Software\Policies\NORDATO\ServiceLocation"
            const string RegistryPath = "Software\\Policies\\NORDATO\\ServiceLocation";

            var registryHelper = new RegistryHelper();
            Uri result;

            // check if path exists or not
            if (!registryHelper.CheckRegistry(RegistryPath, RegistryHive.LocalMachine))
            {
                Logger.DebugFormat("Path {0} : does not exist in the HKEY_LOCAL_MACHINE.", RegistryPath);
                return null;
            }

            string registryValueName;
            if (registryKey.Equals("EmailTargetingUriTemplate", StringComparison.OrdinalIgnoreCase))
            {
                registryValueName = "EmailTargetingUriTemplate";
            }
            else
            {
                registryValueName = "ConfigFileURI";
            }

            object value = registryHelper.ReadFromRegistry(RegistryPath, registryValueName, RegistryHive.LocalMachine);

            if (value == null)
            {
                return null;
            }

            // RelativeOrAbsolute accepts relative strings, so the IsAbsoluteUri test is what
            // rejects a value such as "configs/app.xml". The scheme check then rejects a malformed
            // scheme name.
            if (!Uri.TryCreate(value.ToString(), UriKind.RelativeOrAbsolute, out result)
                || !result.IsAbsoluteUri
                || !Uri.CheckSchemeName(result.Scheme))
            {
                Logger.ErrorFormat("URI format '{0}' is not valid.", value);
                return null;
            }

            Logger.DebugFormat("Registry key \"{0}\\{1}\" points to \"{2}\"", RegistryPath, registryValueName, result.ToString());
            return result;
        }

        /// <summary>
        /// Maps the registered product to a NordatoProduct and the culture to its two-letter ISO
        /// code, e.g. fr-CA to "fr", then calls the overload that takes those values. Returns null,
        /// with no remote call, when the product has no NordatoProduct mapping.
        /// </summary>
        public ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(RegisteredProduct product, CultureInfo culture) where T : ProductConfiguration
        {
            ConfigurationResponse<T> returnResult = null;

            var nordatoProduct = product.GetNordatoProduct();
            if (nordatoProduct != null)
            {
                returnResult = GetLoggedInUserConfiguration<T>(nordatoProduct.Value, culture.TwoLetterISOLanguageName);
            }

            return returnResult;
        }


        /// <summary>
        /// Returns the first value of the named setting for the current Windows user, or null when
        /// no values come back or the call fails and the helper returns. settingName must not be
        /// null, because Equals is called on it before the try block. The info log is skipped for
        /// the name "FakeSetting".
        /// </summary>
        public string GetUserSetting(string settingName)
        {
            Stopwatch sw = Logs.Configuration.StartTimer("GetUserSetting");

            string response = null;

            if (!settingName.Equals("FakeSetting"))
            {
                Logs.Configuration.InfoFormat("Getting user setting {0}", settingName);
            }

            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new GetUserSettingRequest
            {
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                UserName = Environment.UserDomainName + @"\" + Environment.UserName,
                SettingName = settingName,
            };

            // Null when the proxy is not a WCF client channel; every Close, Abort and Dispose step
            // below is then skipped.
            System.ServiceModel.IClientChannel dataClient = null;
            try
            {
                var dataService = this.channelHelper.CreateService();
                dataClient = dataService as System.ServiceModel.IClientChannel; 

                GetUserSettingResponse serviceResult;
                // The helper's context wraps only the service call and is disposed before the
                // channel is closed.
                using (this.channelHelper.CreateContext(dataClient))
                {
                    serviceResult = dataService.GetUserSetting(request);
                }

                // Close only on success. A failed channel is aborted in the catch block instead,
                // because closing a faulted WCF channel throws.
                if (dataClient != null)
                {
                    dataClient.Close();
                }

                var settingValues = serviceResult.SettingValues;

                // A completed round trip shows the service is reachable, so readiness is restored
                // here.
                this.IsReady = true;
                response = settingValues.Values.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The request's timestamp and user identify the failed call to the helper. If the
                // helper returns, response stays null.
                this.channelHelper.HandleException(ex, request.RequestReceivedAt,request.ServiceUser, "GetUserSetting", this);
                if (dataClient != null)
                {
                    dataClient.Abort();
                }
            }
            finally
            {
                // Runs on both paths, after Close or Abort, and the timer is stopped even when the
                // call failed.
                if (dataClient != null)
                {
                    dataClient.Dispose();
                }

                Logs.Configuration.StopTimer("GetUserSetting", sw);
            }

            return response;
        }

        /// <summary>
        /// Decodes the Base64 icon text from GetIcon into bytes. When GetIcon has no data it
        /// returns an empty string, and that decodes to a zero-length array rather than null.
        /// </summary>
        public byte[] GetIconBytes(Guid iconId)
        {
            var iconData = GetIcon(iconId);

            if (iconData != null)
            {
                return Convert.FromBase64String(iconData);
            }

            return null;
        }

        /// <summary>
        /// Returns the Base64 data of the first icon in the response for iconId. It returns an
        /// empty string when the list is empty, when the first entry is null or has no data, or
        /// when the call fails and the helper returns.
        /// </summary>
        public string GetIcon(Guid iconId)
        {
            Stopwatch sw = Logs.Configuration.StartTimer("GetIcon");

            Logs.Configuration.InfoFormat("Getting icon {0}", iconId);

            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new GetIconsRequest
                              {
                                  ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                                  IconId = iconId
                              };

            IClientChannel dataClient = null;

            try
            {
                GetIconsResponse serviceResult;
                var dataService = channelHelper.CreateService();
                dataClient = dataService as IClientChannel;

                using (channelHelper.CreateContext(dataClient))
                {
                    serviceResult = dataService.GetIcons(request);
                }

                if (dataClient != null)
                {
                    dataClient.Close();
                }

                this.IsReady = true;
                var icons = serviceResult.Icons;

                if (icons.Any())
                {
                    //For now only one icon is returned from the request                    
                    var icon = icons.FirstOrDefault();                    
                    if (icon != null)
                    {
                        if (!string.IsNullOrEmpty(icon.Data))
                        {
                            // Returning from inside the try block still runs the finally block, so
                            // the channel is disposed and the timer stopped.
                            return icon.Data;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                this.channelHelper.HandleException(ex, request.RequestReceivedAt, request.ServiceUser, "GetIcon", this);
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
                Logs.Configuration.StopTimer("GetIcon", sw);
            }

            return string.Empty;
        }

        /// <summary>
        /// Sends the new value of the named setting for the current Windows user. The method has no
        /// result, so failures surface only through what HandleException does.
        /// </summary>
        public void UpdateUserSetting(string settingName, string newValue)
        {
            Stopwatch sw = Logs.Configuration.StartTimer("UpdateUserSetting");

            Logs.Configuration.InfoFormat("Updating user setting {0}", settingName);
            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new SetUserSettingRequest
            {
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                UserName = Environment.UserDomainName + @"\" + Environment.UserName,
                SettingName = settingName,
                SettingValue = newValue,
            };

            System.ServiceModel.IClientChannel dataClient = null;
            try
            {
                var dataService = this.channelHelper.CreateService();
                dataClient = dataService as System.ServiceModel.IClientChannel; 
                using (this.channelHelper.CreateContext(dataClient))
                {
                    dataService.SetUserSetting(request);
                }

                // Readiness is set before Close here. A failure while closing therefore leaves
                // IsReady true and goes to the catch block, which aborts the channel.
                this.IsReady = true;
                if (dataClient != null)
                {
                    dataClient.Close();
                }
            }
            catch (Exception ex)
            {
                this.channelHelper.HandleException(ex, request.RequestReceivedAt,request.ServiceUser, "UpdateUserSetting", this);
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

                Logs.Configuration.StopTimer("UpdateUserSetting", sw);
            }
        }

        /// <summary>
        /// Asks the service whether the product's configuration changed since
        /// configurationLastModified. The optional container id and date default to Guid.Empty and
        /// DateTime.MinValue and are sent unchanged. Returns false when the call fails and the
        /// helper returns.
        /// </summary>
        public bool HasConfigurationChanged(NordatoProduct product, DateTime configurationLastModified, Guid configContainerId = default(Guid), DateTime configContainerLastModified = default(DateTime))
        {
            bool returnResult = false;

            Stopwatch sw = Logs.Configuration.StartTimer("HasConfigurationChanged");
            Logs.Configuration.InfoFormat("Checking whether configuration has changed since {0}", configurationLastModified);

            this.channelHelper.CheckForIsDisposed(GetType());

            var request = new HasConfigurationChangedRequest
            {
                Product = product,
                ConfigurationLastModifiedDate = configurationLastModified,
                ConfigContainerId = configContainerId,
                ConfigContainerLastModifiedDate = configContainerLastModified,
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,                
            };

            System.ServiceModel.IClientChannel dataClient = null;
            try
            {
                HasConfigurationChangedResponse serviceResult;
                var dataService = this.channelHelper.CreateService();
                dataClient = dataService as System.ServiceModel.IClientChannel; 
                using (this.channelHelper.CreateContext(dataClient))
                {
                    serviceResult = dataService.HasConfigurationChanged(request);
                }

                this.IsReady = true;

                if (dataClient != null)
                {
                    dataClient.Close();
                }

                // Read only after Close succeeds; if Close throws, this line is skipped and the
                // result stays false.
                returnResult = serviceResult.HasConfigurationChanged;
            }
            catch (Exception ex)
            {
                this.channelHelper.HandleException(ex, request.RequestReceivedAt, request.ServiceUser, "HasConfigurationChanged", this);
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

                Logs.Configuration.StopTimer("HasConfigurationChanged", sw);
            }

            return returnResult;
        }

        #endregion

        #region IDataService Members
        
        /// <summary>
        /// Pings the service to confirm it is reachable. Unlike the other calls, a failure sets
        /// IsReady to false and rethrows, wrapped by the helper in a runtime exception that names
        /// the exception type, the remote address and this class.
        /// </summary>
        public void VerifyIsReady()
        {
            this.channelHelper.CheckForIsDisposed(GetType());

            IClientChannel dataClient = null;
            try
            {
                IClientDataService dataService = this.channelHelper.CreateService();
                dataClient = dataService as IClientChannel;
                using (this.channelHelper.CreateContext(dataClient))
                {
                    dataService.Ping(new PingRequest());
                }

                this.IsReady = true;

                if (dataClient != null)
                {
                    dataClient.Close();
                }
            }
            catch (Exception ex)
            {
                this.IsReady = false;
                // With no client channel, the address argument is null and formats as an empty
                // string in the message.
                string message = string.Format("An {0} was caught when calling Ping at {1} in {2}.", ex.GetType().FullName, dataClient != null ? dataClient.RemoteAddress : null, this.GetType().FullName);

                if (dataClient != null)
                {
                    dataClient.Abort();
                }

                throw channelHelper.CreateRuntimeException(message, ex);
            }
            finally
            {
                if (dataClient != null)
                {
                    dataClient.Dispose();
                }
            }
        }
        #endregion

        #region IMonitorableService Members

        /// <summary>
        /// Asks the service to clear its caches. No request object carries a timestamp or user
        /// here, so the helper receives DateTime.Now and an empty string.
        /// </summary>
        public void ClearCaches()
        {
            this.channelHelper.CheckForIsDisposed(GetType());

            IClientChannel svcClient = null;
            try
            {
                var service = this.channelHelper.CreateService();
                svcClient = service as IClientChannel;
              
                using (channelHelper.CreateContext(svcClient))
                {
                    service.ClearCaches(new ClearCachesRequest());
                }

                if (svcClient != null)
                {
                    svcClient.Close();
                }
                    
                IsReady = true;
            }
            catch (Exception ex)
            {
                channelHelper.HandleException(ex, DateTime.Now, String.Empty, "ClearCaches", this);
                if (svcClient != null)
                {
                    svcClient.Abort();
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the channel helper and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases anything. Clearing the helper reference makes a repeat
        /// call do nothing.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
            {
                return;
            }

            if (channelHelper != null)
            {
                channelHelper.Dispose();
                channelHelper = null;
            }
       }
       
        #endregion

        /// <summary>
        /// Listens to when the service readiness changes
        /// </summary>
        private void ChannelHelperOnOnServiceReadinessChanged(bool isServiceReady)
        {
            // Routes through the property, so a change reported by the helper raises
            // IsReadyChanged like any other transition.
            IsReady = isServiceReady;
        }
    }
}

#pragma warning restore 1591

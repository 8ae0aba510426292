namespace Nordato.Runtime.Audit
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Auditing;
    using Nordato.Runtime.AuditServices;
    using Nordato.Runtime.Logging;

    /// <summary>
    /// The runtime's audit service: sends log entries and system notifications to the local audit
    /// log service, whose log and notification operations are one-way.
    /// </summary>
    public class AuditLogClient : IRuntimeAuditService, IDisposable
    {
        private ChannelHelperBase<IAuditLogService> channelHelper;

        private bool isReady;

        public AuditLogClient()
        {
            this.channelHelper = new InternalChannelHelper<IAuditLogService>(
                "AuditLogServicePort",
                "AuditLogService",
                34330,
                Logs.General,
                new AuditFaultExceptionResolver());
            // Readiness reported by the channel helper goes through the setter, so IsReadyChanged
            // fires for it.
            this.channelHelper.OnServiceReadinessChanged += r => this.IsReady = r;
            // Assigns the field, not the property, so construction raises no IsReadyChanged.
            this.isReady = true;
            this.ApplicationName = AppDomain.CurrentDomain.FriendlyName;
        }

        public event EventHandler IsReadyChanged;

        public string ApplicationName { get; set; }

        public bool IsReady
        {
            get
            {
                return this.isReady;
            }

            set
            {
                bool wasReady = this.isReady;
                this.isReady = value;
                // Raised only on an actual change, so repeated successful calls stay silent.
                if (wasReady != value)
                {
                    this.IsReadyChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void Log(int eventId, string eventName, string message, LogSeverity severity, AuditParameters auditParameters)
        {
            this.Log(eventId, eventName, message, severity, LogPriority.Standard, auditParameters);
        }

        public void Log(int eventId, string eventName, string message, LogSeverity severity, LogPriority priority, AuditParameters auditParameters)
        {
            var userId = Environment.UserDomainName + @"\" + Environment.UserName;
            // Null audit parameters are replaced by an empty instance before sending.
            this.Call("Log", userId, s => s.Log2(eventId, this.ApplicationName, userId, eventName, message, severity, priority, auditParameters ?? new AuditParameters()));
        }

        public void Notify(string channel, string topicName, List<NotificationProperty> properties)
        {
            var request = new SystemNotificationRequest
            {
                ServiceUser = Environment.UserDomainName + @"\" + Environment.UserName,
                Source = this.ApplicationName,
                Channel = channel,
                TopicName = topicName,
                Properties = properties,
            };
            this.Call("Notify", request.ServiceUser, s => s.SystemNotification(request));
        }

        /// <summary>
        /// Failures set IsReady false and are rethrown as a runtime exception.
        /// </summary>
        public void VerifyIsReady()
        {
            this.channelHelper.CheckForIsDisposed(GetType());

            IClientChannel client = null;
            try
            {
                var service = this.channelHelper.CreateService();
                client = service as IClientChannel;
                using (this.channelHelper.CreateContext(client))
                {
                    service.Ping(new PingRequest());
                }

                // Set before Close, so a Close that throws still reaches the catch and flips
                // IsReady back to false.
                this.IsReady = true;
                client?.Close();
            }
            catch (Exception ex)
            {
                this.IsReady = false;
                // Abort rather than Close, because a channel that has failed cannot be closed
                // gracefully.
                client?.Abort();
                throw this.channelHelper.CreateRuntimeException(string.Format("An {0} was caught when calling Ping in {1}.", ex.GetType().FullName, GetType().FullName), ex);
            }
        }

        public void Dispose()
        {
            if (this.channelHelper != null)
            {
                this.channelHelper.Dispose();
                // Cleared so that a second Dispose does nothing.
                this.channelHelper = null;
            }
        }

        private void Call(string operationName, string userName, Action<IAuditLogService> operation)
        {
            this.channelHelper.CheckForIsDisposed(GetType());

            // Taken before the call so that HandleException gets the time the request started.
            var requestTime = DateTime.UtcNow;
            IClientChannel client = null;
            try
            {
                var service = this.channelHelper.CreateService();
                client = service as IClientChannel;
                using (this.channelHelper.CreateContext(client))
                {
                    operation(service);
                }

                this.IsReady = true;
                client?.Close();
            }
            catch (Exception ex)
            {
                // IsReady is not changed here, and the exception is not rethrown. Both are left to
                // HandleException.
                client?.Abort();
                this.channelHelper.HandleException(ex, requestTime, userName, operationName, this);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Nordato.ClientService.StandIn;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Auditing;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Runtime;
using Nordato.Runtime.Data;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.Policy;
using Nordato.Runtime.PolicyServices;
using Xunit;

namespace Nordato.Runtime.Tests
{
    /// <summary>
    /// The Nordato client started as a caller starts it, against the client service stand-in on
    /// its default ports. All tests that use the ports share one collection so they run in turn.
    /// </summary>
    [Collection("ClientServicePorts")]
    public class ClientServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own host and services.
        /// </summary>
        private readonly ClientServiceHost host = new ClientServiceHost();
        private readonly NordatoServices services = new NordatoServices();

        public ClientServiceTests()
        {
            // The host is started before the services are locked and used.
            this.host.Start();
            this.services.Lock();
        }

        public void Dispose()
        {
            // Torn down in reverse order: services first, then the host they talk to.
            this.services.Dispose();
            this.host.Dispose();
        }

        [Fact]
        public void DataService_StoresAUserSettingAtTheServiceAndReadsItBack()
        {
            Within(() => this.services.DataService.UpdateUserSetting("Colour", "blue"));

            Assert.Equal("blue", Within(() => this.services.DataService.GetUserSetting("Colour")));
            // A name that was never stored reads back as null.
            Assert.Null(Within(() => this.services.DataService.GetUserSetting("NeverSet")));
        }

        [Fact]
        public void DataService_MapsTheConfigurationResponse()
        {
            var response = Within(() => this.services.DataService.GetLoggedInUserConfiguration<TmiConfiguration>(NordatoProduct.MetadataSystem, "en"));

            Assert.NotNull(response);
            // The response maps to an empty container id and a null configuration, not to an
            // exception.
            Assert.Equal(Guid.Empty, response.ConfigContainerId);
            Assert.Null(response.ProductConfiguration);
        }

        [Fact]
        public void PolicyService_EvaluatesARequestAtTheService()
        {
            var request = new PolicyRequest { ServiceUser = "tester" };

            var response = Within(() => this.services.PolicyService.EvaluatePolicyRequest(request));

            Assert.Equal(PolicyResponseStatusCode.Success, response.StatusCode);
            // Actions is an empty list, not null.
            Assert.Empty(response.Actions);
        }

        [Fact]
        public void MetadataValueProvider_AsksTheServiceForTheValueSet()
        {
            var providerId = Guid.NewGuid();
            var provider = this.services.Get<Nordato.Runtime.MetadataSystem.Data.SchemaSources.IValueSetProvider>();

            var valueSet = Within(() => provider.GetValueSet(providerId, null));

            Assert.NotNull(valueSet);
        }

        [Fact]
        public void AuditService_LogEntryAndNotificationReachTheService()
        {
            var audit = this.services.AuditService;
            audit.ApplicationName = "Tests";

            Within(() => audit.Log(7, "Saved", "document saved", LogSeverity.Notice, new AuditParameters { new AuditParameter("File", "a.docx") }));
            Within(() => audit.Notify("DXL", "Labels", new List<NotificationProperty> { new NotificationProperty("Label", "Internal") }));

            // Audit entries can reach the host after Log and Notify return, so the test polls
            // until both have arrived.
            var received = WaitFor(() => this.host.AuditLogService.Received.Count >= 2 ? this.host.AuditLogService.Received.ToArray() : null);
            // The entry text begins with the first argument and the application name. Parameters
            // show as name=value.
            Assert.Contains(received, e => e.StartsWith("7 Tests ") && e.Contains("Saved") && e.Contains("File=a.docx"));
            // Notification text: "notification", the application, the type, the topic, then the
            // properties in brackets.
            Assert.Contains(received, e => e == "notification Tests DXL Labels [Label=Internal]");
        }

        [Fact]
        public void SystemMonitor_ReportsEachServiceReady()
        {
            // Each service gets its own event and observer. The 20 second limit applies per
            // service.
            foreach (IMonitorableService service in new IMonitorableService[] { this.services.DataService, this.services.PolicyService, this.services.MetadataService, this.services.AuditService })
            {
                using (var ready = new ManualResetEventSlim())
                using (this.services.SystemMonitor.VerifyUntilReady(service, new ReadyObserver(ready)))
                {
                    Assert.True(ready.Wait(TimeSpan.FromSeconds(20)), service.GetType().Name + " was not reported ready");
                }
            }
        }

        [Fact]
        public void PolicyExtension_SendsSystemNotificationActionsToTheAuditService()
        {
            var policyService = (PolicyService)this.services.PolicyService;
            var response = new PolicyResponse
            {
                Actions = new List<PolicyResultAction>
                {
                    new PolicyResultAction("System Notification") { Parameters = new Dictionary<string, string> { { "Notification Type", "DXL" }, { "Topic Name", "Alerts" }, { "AdditionalProperties", "x" } } },
                    new PolicyResultAction("Watermark") { Parameters = new Dictionary<string, string>() },
                }
            };
            this.services.AuditService.ApplicationName = "Tests";

            // Found by type name and called by reflection.
            var extension = this.services.GetAll<IRuntimePolicyExtension>().Single(e => e.GetType().Name == "SystemNotificationsExtension");
            extension.GetType().GetMethod("AfterEvaluatePolicyRequest").Invoke(extension, new object[] { new PolicyRequest(), response, null });

            var received = WaitFor(() => this.host.AuditLogService.Received.ToArray().FirstOrDefault());
            // Only the "System Notification" action reaches the audit service. "Notification Type"
            // and "Topic Name" become the type and topic, and the remaining parameters become
            // properties.
            Assert.Equal("notification Tests DXL Alerts [AdditionalProperties=x]", received);
        }

        /// <summary>
        /// Runs the call on the thread pool and fails after 20 seconds instead of hanging the test
        /// run.
        /// </summary>
        internal static T Within<T>(Func<T> call)
        {
            var task = Task.Run(call);
            try
            {
                Assert.True(task.Wait(TimeSpan.FromSeconds(20)), "the service call did not return");
            }
            catch (AggregateException ex)
            {
                // A faulted task makes Wait throw AggregateException. Rethrowing the inner
                // exception with its original stack shows the service's own error.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            return task.Result;
        }

        internal static void Within(Action call)
        {
            // Wraps the action as a function returning 0, so it gets the same timeout and
            // exception handling.
            Within(() => { call(); return 0; });
        }

        /// <summary>
        /// Null means "not yet". 100 tries 50 ms apart give about 5 seconds before the
        /// TimeoutException.
        /// </summary>
        private static T WaitFor<T>(Func<T> probe) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                var value = probe();
                if (value != null)
                {
                    return value;
                }

                Thread.Sleep(50);
            }

            throw new TimeoutException();
        }

        private sealed class ReadyObserver : IObserver<ServiceReadinessChangeEvent>
        {
            private readonly ManualResetEventSlim ready;

            public ReadyObserver(ManualResetEventSlim ready)
            {
                this.ready = ready;
            }

            public void OnNext(ServiceReadinessChangeEvent value)
            {
                // Not-ready events are ignored. Only the first ready event matters to the waiting
                // test.
                if (value.ServiceIsReady)
                {
                    this.ready.Set();
                }
            }

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}

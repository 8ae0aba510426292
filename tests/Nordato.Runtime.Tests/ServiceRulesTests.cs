/*
 * Tests the runtime's service rules: the readiness polling schedule, the disposing event, async
 * contracts that match their sync twins, and how faults and unavailability exceptions become
 * RuntimeServiceException and change readiness. They also check that favorites are read again
 * after a failed read. Service dependencies are replaced with RealProxy subclasses. ThrowingProxy
 * fails every call with one exception. UserSettingsProxy keeps settings in a dictionary and fails
 * only the first call made through it. The xUnit collection keeps this class from running in
 * parallel with other classes in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.ServiceModel.Description;
using Nordato.Runtime.Data;
using Nordato.Runtime.Data.Async;
using Nordato.Runtime.DataServices;
using Nordato.Runtime.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Favorites;
using Nordato.Runtime.Monitoring;
using Xunit;

namespace Nordato.Runtime.Tests
{
    [Collection("ClientServicePorts")]
    public class ServiceRulesTests
    {
        /// <summary>
        /// The boundary values bracket the switch: 0 and 59999 ms give a 10 second delay, and 60000
        /// up to 599999 ms give a 60 second delay.
        /// </summary>
        [Theory]
        [InlineData(0, 10)]
        [InlineData(59999, 10)]
        [InlineData(60000, 60)]
        [InlineData(599999, 60)]
        public void ReadinessPolling_EveryTenSecondsForAMinuteThenEveryMinute(long elapsedMs, int expectedSeconds)
        {
            using (var services = new NordatoServices())
            {
                Assert.Equal(TimeSpan.FromSeconds(expectedSeconds), services.Get<IPollingStrategy>().GetDelay(elapsedMs));
            }
        }

        [Fact]
        public void ReadinessPolling_StopsAfterTenMinutes()
        {
            using (var services = new NordatoServices())
            {
                // At exactly 600000 ms GetDelay returns null, so polling stops; the theory's
                // 599999 case pins the other side of this boundary.
                Assert.Null(services.Get<IPollingStrategy>().GetDelay(600000));
            }
        }

        [Fact]
        public void DisposeListener_IsCalledAfterAGarbageCollection()
        {
            // No using block here, because the instance must stay alive across the forced
            // collection and only be disposed afterwards.
            var services = new NordatoServices();
            var calls = new List<object>();
            // The NoInlining helper keeps the lambda and its closure out of this method's frame,
            // so the services object's subscription is what holds the handler when the collection
            // runs.
            SubscribeToDisposing(services, calls);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            services.Dispose();

            // Single requires exactly one invocation, and Same requires the sender to be this
            // services instance.
            Assert.Same(services, Assert.Single(calls));
        }

        [Fact]
        public void AsyncTwins_SendTheSyncContractsActionsAndMessages()
        {
            // Operations are keyed by name, so an async operation with no same-named sync
            // operation makes the lookup throw and fails the test.
            var sync = ContractDescription.GetContract(typeof(IClientDataService)).Operations.ToDictionary(o => o.Name);
            foreach (var operation in ContractDescription.GetContract(typeof(IClientDataServiceAsync)).Operations)
            {
                var expected = sync[operation.Name];
                // Messages[0] is the request and Messages[1] the reply; both actions and the
                // request wrapper namespace must match the sync contract.
                Assert.Equal(expected.Messages[0].Action, operation.Messages[0].Action);
                Assert.Equal(expected.Messages[1].Action, operation.Messages[1].Action);
                Assert.Equal(expected.Messages[0].Body.WrapperNamespace, operation.Messages[0].Body.WrapperNamespace);
            }

            Assert.Equal("IPolicyService", ContractDescription.GetContract(typeof(Nordato.Runtime.Policy.Async.IPolicyServiceAsync)).Name);
        }

        [Fact]
        public void ServiceFault_IsResolvedIntoTheRuntimeException()
        {
            var fault = new FaultException<ServiceFault>(new ServiceFault { ErrorMessage = "setting store offline", ExceptionType = "System.IO.IOException" }, "failed");
            // Every call made through the proxy throws the FaultException, and ChannelInformation
            // lists no unavailability exceptions here.
            var service = new DataService(ThrowingProxy<IClientDataService>.Create(fault), new ChannelInformation());

            var ex = Assert.Throws<RuntimeServiceException>(() => service.GetUserSetting("Colour"));

            // The resolved message carries the fault detail fields in Key=value form.
            Assert.Contains("Message=setting store offline", ex.Message);
            Assert.Contains("ExceptionType=System.IO.IOException", ex.Message);
            Assert.Same(fault, ex.InnerException);
            // A service fault leaves the service ready.
            Assert.True(service.IsReady);
        }

        [Fact]
        public void FaultResolver_IgnoresExceptionsWithoutAServiceFault()
        {
            Assert.Null(new DataServiceFaultExceptionResolver().GetServiceFaultDetail(new FaultException("plain")));
            // Each resolver returns null for an exception it does not resolve: the data resolver
            // for a plain FaultException, and the policy resolver for a
            // FaultException<ServiceFault>.
            Assert.Null(new Nordato.Runtime.Policy.PolicyFaultExceptionResolver().GetServiceFaultDetail(new FaultException<ServiceFault>(new ServiceFault())));
        }

        [Fact]
        public void UnavailableServiceException_MarksTheServiceNotReady()
        {
            // Listing TimeoutException makes that exception count as the service being
            // unavailable.
            var info = new ChannelInformation { PotentialServiceUnavailableExceptions = new List<Type> { typeof(TimeoutException) } };
            var service = new DataService(ThrowingProxy<IClientDataService>.Create(new TimeoutException()), info);
            int changes = 0;
            service.IsReadyChanged += (s, e) => changes++;

            // The failure still reaches the caller wrapped, and it also flips readiness.
            Assert.Throws<RuntimeServiceException>(() => service.UpdateUserSetting("Colour", "red"));

            Assert.False(service.IsReady);
            // IsReadyChanged fires once, for the change from ready to not ready.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void UnreachableService_FailsReadinessAndCallsWithTheRuntimeException()
        {
            using (var services = new NordatoServices())
            {
                // The test expects nothing to answer at the configured endpoint, so both the
                // readiness check and a call fail.
                services.Lock();
                var data = services.DataService;

                Assert.Throws<RuntimeServiceException>(() => ClientServiceTests.Within(() => data.VerifyIsReady()));
                Assert.False(data.IsReady);

                // Mono reports a refused connection as a SocketException rather than
                // EndpointNotFoundException, so only the wrapping is checked for calls.
                var call = Assert.Throws<RuntimeServiceException>(() => ClientServiceTests.Within(() => data.GetUserSetting("Colour")));
                // The wrapping exception carries the URI of the endpoint that was called.
                Assert.Equal(new Uri("net.tcp://localhost:34310/DataService"), call.ServiceUri);
            }
        }

        [Fact]
        public void Favorites_AreReadAgainAfterAFailedReadAndNotOverwritten()
        {
            var favorites = new FavoritesCollection { new Favorite { Caption = "Usual" } };
            var settings = new Dictionary<string, string> { { MetadataService.UserSettingKeyFavorites, FavoritesXmlSerializer.ToXmlString(favorites) } };
            // The TimeoutException is consumed by whichever call reaches the proxy first, which
            // here is the favorites read.
            var dataService = new UserSettingsProxy(settings, new TimeoutException());
            var service = new MetadataService((IDataService)dataService.GetTransparentProxy());

            // The first access hits the failing read and yields an empty collection.
            Assert.Empty(service.Favorites);

            // The second access reads the setting again and finds the stored favorite.
            Assert.Equal("Usual", Assert.Single(service.Favorites).Caption);
            service.SaveCurrentFavorites();
            // The setting is parsed back to show that saving wrote the re-read list, not the empty
            // one from the failed read.
            Assert.Equal("Usual", Assert.Single(FavoritesXmlSerializer.FromXmlString(settings[MetadataService.UserSettingKeyFavorites])).Caption);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SubscribeToDisposing(NordatoServices services, List<object> calls)
        {
            services.OnDisposing += (sender, e) => calls.Add(sender);
        }

        /// <summary>
        /// Properties are settable; PotentialServiceUnavailableExceptions stays null unless a test
        /// assigns it.
        /// </summary>
        private sealed class ChannelInformation : IChannelInformation
        {
            public Uri ServiceUri { get; set; }

            public ICollection<Type> PotentialServiceUnavailableExceptions { get; set; }
        }

        /// <summary>
        /// A data service keeping user settings in a dictionary; its first read throws the given
        /// exception.
        /// </summary>
        private sealed class UserSettingsProxy : RealProxy
        {
            private readonly Dictionary<string, string> settings;
            private Exception firstReadException;

            public UserSettingsProxy(Dictionary<string, string> settings, Exception firstReadException)
                : base(typeof(IDataService))
            {
                this.settings = settings;
                this.firstReadException = firstReadException;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // The exception is taken and cleared before the method is checked, so it fails the
                // first call of any method and never a later one.
                var exception = this.firstReadException;
                this.firstReadException = null;
                switch (call.MethodName)
                {
                    case "GetUserSetting":
                        // A ReturnMessage built from an exception makes the transparent proxy
                        // throw it; otherwise the value stored under the first argument is
                        // returned.
                        return exception != null ? new ReturnMessage(exception, call) : new ReturnMessage(this.settings[(string)call.Args[0]], null, 0, null, call);
                    case "UpdateUserSetting":
                        this.settings[(string)call.Args[0]] = (string)call.Args[1];
                        return new ReturnMessage(null, null, 0, null, call);
                    default:
                        // Any other IDataService member fails with NotSupportedException naming
                        // the method.
                        return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                }
            }
        }

        /// <summary>
        /// A service proxy whose every operation throws the given exception.
        /// </summary>
        private sealed class ThrowingProxy<T> : RealProxy
        {
            private readonly Exception exception;

            /// <summary>
            /// The constructor is private, so tests get a proxy only through Create.
            /// </summary>
            private ThrowingProxy(Exception exception)
                : base(typeof(T))
            {
                this.exception = exception;
            }

            public static T Create(Exception exception)
            {
                return (T)new ThrowingProxy<T>(exception).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                // Every invocation returns the same exception instance, which lets tests compare
                // it with Assert.Same.
                return new ReturnMessage(this.exception, (IMethodCallMessage)msg);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Auditing;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Runtime;
using Nordato.Runtime.MetadataSystem.Data;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Examples.Client
{
    /// <summary>
    /// Starts the Nordato client (NordatoServices) against the local client service and prints each
    /// answer. The service stand-in is started when nothing listens on its data port.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // This is null when something was already listening, so a process this example did not
            // start is never killed.
            Process standIn = StartStandInIfNotRunning();
            try
            {
                using (var services = new NordatoServices())
                {
                    services.Lock();

                    // Each wait blocks for up to 30 seconds and then throws TimeoutException, so
                    // later calls never run before every service is ready.
                    WaitUntilReady(services, "data", services.DataService);
                    WaitUntilReady(services, "policy", services.PolicyService);
                    WaitUntilReady(services, "metadata", services.MetadataService);
                    WaitUntilReady(services, "audit", services.AuditService);

                    services.DataService.UpdateUserSetting("ExampleSetting", "blue");
                    Console.WriteLine("user setting ExampleSetting = {0}", services.DataService.GetUserSetting("ExampleSetting"));

                    var configuration = services.DataService.GetLoggedInUserConfiguration<TmiConfiguration>(NordatoProduct.MetadataSystem, "en");
                    Console.WriteLine("configuration: container {0}, error code {1}, {2}",
                        configuration.ConfigContainerId, configuration.ErrorCode,
                        configuration.ProductConfiguration == null ? "no product configuration" : configuration.ProductConfiguration.GetType().Name);

                    var request = new PolicyRequest { ServiceUser = Environment.UserDomainName + "\\" + Environment.UserName };
                    // Properties is not null here because the PolicyRequest constructor created
                    // the list.
                    request.Properties.Add(new PolicyRequestProperty("Context"));
                    var policyResponse = services.PolicyService.EvaluatePolicyRequest(request);
                    // Actions may be null in the response, so it is counted as zero.
                    Console.WriteLine("policy: {0}, {1} actions", policyResponse.StatusCode, policyResponse.Actions == null ? 0 : policyResponse.Actions.Count);

                    var container = new MetadataContainer(CreateSchema().SafeDefaultView);
                    // First throws if the view has no fields.
                    var field = container.Fields.First();
                    field.Value = "Internal";
                    Console.WriteLine("metadata: field {0} = {1}, valid {2}", field.Name, field.Value, container.IsValid);

                    services.AuditService.ApplicationName = "NordatoClient";
                    services.AuditService.Log(1, "ExampleEvent", "The example ran", LogSeverity.Informational, new AuditParameters { new AuditParameter("Field", (string)field.Value) });
                    Console.WriteLine("audit: entry logged");
                }

                return 0;
            }
            finally
            {
                // HasExited is checked because Kill on a process that has already ended throws.
                if (standIn != null && !standIn.HasExited)
                {
                    standIn.Kill();
                }
            }
        }

        private static Schema CreateSchema()
        {
            var values = new SchemaValueSet(true) { Name = "Classifications", SchemaValues = new List<SchemaValue>() };
            foreach (var caption in new[] { "Public", "Internal", "Confidential" })
            {
                // Index and Rank both take the current count, so the three values get 0, 1 and 2
                // in list order.
                values.SchemaValues.Add(new SchemaValue(true) { Value = caption, ValueType = ItemType.String, Index = values.SchemaValues.Count, Rank = values.SchemaValues.Count, IsEnabled = true, IsVisible = true, SchemaValueSet = values });
            }

            var schema = new Schema { SchemaId = Guid.NewGuid(), Name = "Example", NamespaceUri = "http://example.local/metadata", NamespacePrefix = "ex", IsDefault = true };
            schema.SchemaValueSets.Add(values);
            schema.SchemaItems.Add(new SchemaItem(true) { Name = "Classification", ItemType = ItemType.String, IsEnabled = true, IsVisible = true, SchemaValueSet = values, SchemaValueSetId = values.SchemaValueSetId });
            schema.PrepareForUse();
            return schema;
        }

        private static void WaitUntilReady(NordatoServices services, string name, IMonitorableService service)
        {
            // The inner using disposes the subscription before the event, so the observer cannot
            // Set an already-disposed event.
            using (var ready = new ManualResetEventSlim())
            using (services.SystemMonitor.VerifyUntilReady(service, new ReadyObserver(ready)))
            {
                // Wait returns false when the 30 seconds pass without the observer seeing a ready
                // state.
                if (!ready.Wait(TimeSpan.FromSeconds(30)))
                {
                    throw new TimeoutException("The " + name + " service did not become ready.");
                }
            }

            Console.WriteLine("{0} service ready", name);
        }

        private static Process StartStandInIfNotRunning()
        {
            if (IsListening())
            {
                return null;
            }

            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NordatoClientService.exe");
            // Under Mono the .exe is started through the mono launcher. The path is quoted so
            // spaces in it survive as a single argument.
            var onMono = Type.GetType("Mono.Runtime") != null;
            var process = Process.Start(new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\"" : string.Empty)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();

            var watch = Stopwatch.StartNew();
            // Polls every 200 ms. It gives up after 30 seconds, or as soon as the process exits.
            while (!IsListening())
            {
                if (process.HasExited || watch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    throw new InvalidOperationException("The client service stand-in did not start.");
                }

                Thread.Sleep(200);
            }

            Console.WriteLine("started the client service stand-in");
            return process;
        }

        private static bool IsListening()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // A connection to loopback port 34310 means the service is up. Any
                    // SocketException is read as nothing listening.
                    client.Connect("127.0.0.1", 34310);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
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

// Stand-in for the Nordato client service (the local Windows service behind 015's data, policy,
// metadata and audit clients): hosts the four endpoints on 127.0.0.1 with net.tcp and no security.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Nordato.Wcf.ServiceContracts.Audit;
using Nordato.Wcf.ServiceContracts.Data;
using Nordato.Wcf.ServiceContracts.Metadata;
using Nordato.Wcf.ServiceContracts.Policy;

namespace Nordato.ClientService.StandIn
{
    /// <summary>
    /// Opens one service host per contract at net.tcp://127.0.0.1:port/ServiceName, the ports and
    /// names the runtime's clients default to.
    /// </summary>
    public sealed class ClientServiceHost : IDisposable
    {
        public const int DataServicePort = 34310;
        public const int PolicyServicePort = 34320;
        public const int AuditLogServicePort = 34330;
        public const int MetadataServicePort = 34340;

        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public ClientServiceHost(Action<string> log = null)
        {
            this.Log = log ?? (s => { });
            this.DataService = new DataServiceStandIn(this.Log);
            this.PolicyService = new PolicyServiceStandIn(this.Log);
            this.MetadataService = new MetadataServiceStandIn(this.Log);
            this.AuditLogService = new AuditLogServiceStandIn(this.Log);
        }

        public Action<string> Log { get; private set; }

        public DataServiceStandIn DataService { get; private set; }

        public PolicyServiceStandIn PolicyService { get; private set; }

        public MetadataServiceStandIn MetadataService { get; private set; }

        public AuditLogServiceStandIn AuditLogService { get; private set; }

        public void Start()
        {
            this.Open(this.DataService, typeof(IClientDataService), DataServicePort, "DataService");
            this.Open(this.PolicyService, typeof(IPolicyService), PolicyServicePort, "PolicyService");
            this.Open(this.AuditLogService, typeof(IAuditLogService), AuditLogServicePort, "AuditLogService");
            this.Open(this.MetadataService, typeof(IMetadataService), MetadataServicePort, "MetadataService");
        }

        public void Dispose()
        {
            foreach (var host in this.hosts)
            {
                try
                {
                    host.Close(TimeSpan.FromSeconds(2));
                }
                catch (Exception)
                {
                    host.Abort();
                }
            }

            this.hosts.Clear();
        }

        private void Open(object service, Type contract, int port, string name)
        {
            var address = new Uri(string.Format("net.tcp://127.0.0.1:{0}/{1}", port, name));
            var host = new ServiceHost(service);
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
            };
            host.AddServiceEndpoint(contract, binding, address);
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            this.hosts.Add(host);
            this.Log(string.Format("{0} listening at {1}", name, address));
        }
    }
}

using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Nordato.Domain.Types.Helpers
{
    /// <summary>
    /// Builds the address and binding of a local service: net.tcp on this machine, with the port
    /// read from the app setting named by the caller, or the caller's default port.
    /// </summary>
    public class EndPointAddressHelper
    {
        private const string LocalHost = "localhost";

        /// <summary>
        /// portSettingName names the app setting that holds the port, e.g. "PolicyServicePort".
        /// A missing or unparsable setting gives defaultPort.
        /// </summary>
        public Uri GetTcpEndpointAddressWithServiceName(string portSettingName, string serviceName, int defaultPort)
        {
            int port;
            var setting = string.IsNullOrEmpty(portSettingName) ? null : ConfigurationManager.AppSettings[portSettingName];
            if (!int.TryParse(setting, NumberStyles.Integer, CultureInfo.InvariantCulture, out port) || port <= 0 || port > 65535)
            {
                port = defaultPort;
            }

            return new UriBuilder(Uri.UriSchemeNetTcp, LocalHost, port, serviceName).Uri;
        }

        /// <summary>
        /// The net.tcp binding, without message or
        /// transport security, sized for configuration transfers.
        /// </summary>
        public Binding CreateBinding(Uri endPointUri)
        {
            if (endPointUri == null)
            {
                throw new ArgumentNullException("endPointUri");
            }

            if (endPointUri.Scheme == Uri.UriSchemeNetTcp)
            {
                return new NetTcpBinding(SecurityMode.None)
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
                };
            }

            throw new NotSupportedException(string.Format("The scheme '{0}' is not supported.", endPointUri.Scheme));
        }
    }
}

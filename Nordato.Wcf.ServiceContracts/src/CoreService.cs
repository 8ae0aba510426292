/*
 * Abstract service base that gives each derived service a ping operation and one shared way to
 * answer compatibility checks. Derived classes supply their own contract namespace and a table of
 * accepted client namespaces, and PopulateCompatibility reads both to fill a response.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using log4net;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts
{
    public abstract class CoreService : ICoreService
    {
        protected abstract string ServiceNamespace { get; }
        protected abstract Dictionary<string, string> CompatibleNamespaces { get; }
        public bool Ping()
        {
            RemoteEndpointMessageProperty messageProperty = null;
            // Any failure while reading the incoming message properties is swallowed, leaving
            // messageProperty null.
            try
            {
                messageProperty =
                    OperationContext.Current.IncomingMessageProperties[
                        RemoteEndpointMessageProperty.Name] as
                        RemoteEndpointMessageProperty;
            }            
            catch (System.Exception)
            {

            }

            // With no remote endpoint property found, the log shows the literal namedPipe instead
            // of an address.
            string ipAddress = messageProperty != null ? messageProperty.Address : "namedPipe";

            ILog log = LogManager.GetLogger(this.GetType());
            // Assumes the current call carries a Windows identity in its security context.
            log.InfoFormat("Ping handled from {0} at IP {1} ", ServiceSecurityContext.Current.WindowsIdentity.Name, ipAddress);
            return true;
        }

        protected void PopulateCompatibility(IGetCompatibilityRequest request, IGetCompatibilityResponse response)
        {
            // Only the keys are checked; the dictionary values are not read. Example: keys v1 and
            // v2 with ClientVersion v1 give true. A null ClientVersion makes ContainsKey throw.
            response.IsClientCompatible = CompatibleNamespaces.ContainsKey(request.ClientVersion);
            string sn = ServiceNamespace;
            // Checked after the compatibility flag is set, so a missing namespace throws with the
            // response partly filled.
            if (string.IsNullOrEmpty(sn))
            {
                throw new WcfConfigurationException("Could not find service contract namespace for " + GetType().FullName);
            }
            response.ServerVersion = sn;
            // Exact, case-sensitive equality: with server namespace v2, client v2 is latest and v1
            // is not.
            response.IsClientLatestVersion = (request.ClientVersion == sn);
        }
    }
}

// Stand-in for the Nordato client service: Ping for the stand-in services.
using System;
using System.ServiceModel;
using Nordato.Wcf.ServiceContracts;

namespace Nordato.ClientService.StandIn
{
    internal static class CorePing
    {
        /// <summary>
        /// Runs CoreService.Ping. It logs the caller's Windows identity, which Mono's WCF does not
        /// supply (ServiceSecurityContext.Current is always null there and its WindowsIdentity is
        /// not implemented), so on Mono the answer is the one Ping always gives: true.
        /// </summary>
        public static bool Ping(CoreService service, Action<string> log)
        {
            try
            {
                return service.Ping();
            }
            catch (Exception ex) when (ServiceSecurityContext.Current == null || ex is NotImplementedException)
            {
                log(string.Format("{0}: Ping answered without a Windows identity", service.GetType().Name));
                return true;
            }
        }
    }
}

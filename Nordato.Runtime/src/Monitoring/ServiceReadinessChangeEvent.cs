/*
 * Carries the readiness value a ServiceMonitorTask saw after it changed; set only by the
 * constructor.
 */
namespace Nordato.Runtime.Monitoring
{
    public class ServiceReadinessChangeEvent
    {
        public ServiceReadinessChangeEvent(bool serviceIsReady)
        {
            ServiceIsReady = serviceIsReady;
        }

        public bool ServiceIsReady { get; private set; }

    }
}

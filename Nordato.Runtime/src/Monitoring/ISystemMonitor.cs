using System;

namespace Nordato.Runtime.Monitoring
{
    /// <summary>
    /// A contract for a class that monitors system services 
    /// prior to contacting them.
    /// </summary>
    public interface ISystemMonitor
    {
        /// <summary>
        /// Verifies that a service is ready.
        /// </summary>
        IDisposable VerifyUntilReady(IMonitorableService serviceToMonitor, IObserver<ServiceReadinessChangeEvent> observer);
    }
}

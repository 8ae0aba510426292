using System;

namespace Nordato.Runtime.Monitoring
{
    /// <summary>
    /// An interface for any services that can be monitored
    /// by an <see cref="ISystemMonitor"/>
    /// </summary>
    public interface IMonitorableService
    {
        /// <summary>
        /// Fired whenever the readiness state changes.
        /// </summary>
        event EventHandler IsReadyChanged;

        /// <summary>
        /// Gets or sets whether or not the service is ready to receive requests.
        /// </summary>
        bool IsReady { get; set; }

        /// <summary>
        /// Verifies that the service is ready.
        /// </summary>
        void VerifyIsReady();
    }
}

using System;

namespace Nordato.Runtime.Monitoring
{
    /// <summary>
    /// The polling strategy that an <see cref="ISystemMonitor"/>
    /// should use to wait until a service is ready.
    /// </summary>
    public interface IPollingStrategy
    {
        /// <summary>
        /// Gets the amount of time to wait before checking the service has become ready.
        /// </summary>
        TimeSpan? GetDelay(long ellapsedMilliseconds);
    }
}

/*
 * Keeps at most one monitoring job per service instance, with the job list and strategy guarded by
 * syncLock. The first VerifyUntilReady call for a service builds a ServiceMonitorTask with its own
 * CancellationTokenSource and runs it on a Task; later calls for the same service only subscribe
 * to that task. A job leaves the list when its task completes or when its last observer goes,
 * which also cancels it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Unity;

// ReSharper disable once CheckNamespace

namespace Nordato.Runtime.Monitoring
{
    public class SystemMonitor : ISystemMonitor
    {
        private readonly object syncLock = new object();
        private IPollingStrategy pollingStrategy;
        private readonly List<ServiceMonitoringJob> serviceMonitoringJobs = new List<ServiceMonitoringJob>();

        #region Constructors

        public SystemMonitor()
        {
            // Default schedule when no strategy is injected.
            pollingStrategy = new EachTenSecondsForOneMinuteThenEachMinuteForNinePollingStrategy();
        }

        /// <summary>
        /// Unity uses this constructor.
        /// </summary>
        [InjectionConstructor]
        public SystemMonitor(IPollingStrategy pollingStrategy)
        {
            this.pollingStrategy = pollingStrategy;
        }

        #endregion

        #region Public Properties

        public IPollingStrategy PollingStrategy
        {
            get
            {
                lock (syncLock)
                {
                    return pollingStrategy;
                }
            }
            set
            {
                lock (syncLock)
                {
                    pollingStrategy = value;
                }
            }
        }

        public int ServiceMonitorCount
        {
            get
            {
                lock (syncLock)
                {
                    return serviceMonitoringJobs.Count;
                }
            }
        }

        internal IEnumerable<ServiceMonitoringJob> ActiveJobs
        {
            get
            {
                lock (syncLock)
                {
                    // Returns a snapshot so callers can enumerate without holding the lock.
                    return serviceMonitoringJobs.ToArray();
                }
            }
        }

        #endregion

        #region Public Methods

        public IDisposable VerifyUntilReady(IMonitorableService serviceToMonitor, IObserver<ServiceReadinessChangeEvent> observer)
        {
            lock (syncLock)
            {
                // Services are matched by reference.
                var job = serviceMonitoringJobs.FirstOrDefault(n => n.ServiceMonitor.ServiceBeingMonitored == serviceToMonitor);
                if (job != null)
                {
                    return job.ServiceMonitor.Subscribe(observer);
                }

                var cancellationTokenSource = new CancellationTokenSource();
                // The job keeps the strategy current at this moment; setting PollingStrategy later
                // affects only new jobs.
                var serviceMonitor = new ServiceMonitorTask(cancellationTokenSource.Token, serviceToMonitor, pollingStrategy);
                var disposable = serviceMonitor.Subscribe(observer);

                job = new ServiceMonitoringJob
                {
                    CancellationTokenSource = cancellationTokenSource,
                    ServiceMonitor = serviceMonitor
                };

                // The continuation runs however Run ends and removes the job; its RemoveJobInfo
                // call waits on syncLock, which this method holds until the job is added.
                var task = Task.Factory
                    .StartNew(serviceMonitor.Run, cancellationTokenSource.Token)
                    .ContinueWith(task1 =>
                    {
                        RemoveJobInfo(job);
                    });

                job.Task = task;

                // Attached after the Subscribe above, so the notification that Subscribe raised
                // reaches no handler here.
                job.ServiceMonitor.HasObserversChanged += (o, e) =>
                    {
                        HandleHasObserversChanged(job);
                    };

                serviceMonitoringJobs.Add(job);

                return disposable;
            }
        }

        public bool IsServiceBeingMonitored(IMonitorableService service)
        {
            lock (syncLock)
            {
                return serviceMonitoringJobs.Any(n => n.ServiceMonitor.ServiceBeingMonitored == service);
            }
        }

        #endregion

        #region Private Methods

        private void HandleHasObserversChanged(ServiceMonitoringJob job)
        {
            lock (job.ServiceMonitor.SynchronizationObject)
            {
                // Reached on each unsubscribe and from Run's finally; once no observers remain the
                // job is dropped and cancelled, which stops Run at its next cancellation check or
                // wait. List.Remove returns false for a job already removed.
                if (!job.ServiceMonitor.HasObservers)
                {
                    RemoveJobInfo(job);
                    job.CancellationTokenSource.Cancel();
                }
            }
        }

        private void RemoveJobInfo(ServiceMonitoringJob record)
        {
            lock (syncLock)
            {
                serviceMonitoringJobs.Remove(record);
            }
        }

        #endregion

        #region Internal Types

        internal class ServiceMonitoringJob
        {
            #region Public Properties

            public Task Task { get; set; }
            public CancellationTokenSource CancellationTokenSource { get; set; }

            public ServiceMonitorTask ServiceMonitor { get; set; }

            #endregion

        }

        #endregion
    }
}

/*
 * Polls one IMonitorableService on a schedule set by an IPollingStrategy and reports to subscribed
 * observers through an ObserverSet. Run loops on the calling thread: VerifyIsReady, read IsReady,
 * broadcast only when the value changes, then wait the strategy's delay on the cancellation
 * token's wait handle. Run may be called once; however it ends, observers are handed over to a
 * fresh set, HasObserversChanged fires and the old set is ended. Subscribe raises
 * HasObserversChanged too, which lets the owner cancel the task once no observers remain.
 */
using System;
using System.Diagnostics;
using System.Threading;

using log4net;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Helpers.Observation;
using Nordato.Runtime.Properties;

namespace Nordato.Runtime.Monitoring
{
    internal class ServiceMonitorTask : IObservable<ServiceReadinessChangeEvent>
    {
        #region Constants

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ServiceMonitorTask));

        #endregion
        #region Readonly & Static Fields

        private readonly object synchronizationObject = new object();
        private readonly CancellationToken cancellationToken;
        private readonly IMonitorableService serviceToMonitor;
        /// <summary>
        /// Starts false, so a service that is not ready at the first poll produces no event; the
        /// first event comes when it turns ready.
        /// </summary>
        private bool lastValueForIsReady;
        private readonly IPollingStrategy pollingStrategy;

        #endregion

        #region Fields

        private ObserverSet<ServiceReadinessChangeEvent> observerSet;
        private bool hasRun;


        #endregion

        #region Constructors

        public ServiceMonitorTask(CancellationToken cancelationToken, IMonitorableService serviceToMonitor, IPollingStrategy pollingStrategy)
            : this()
        {
            cancelationToken.CheckNotNull("cancelationToken");
            serviceToMonitor.CheckNotNull("serviceMonitor");
            pollingStrategy.CheckNotNull("pollingStrategy");

            cancellationToken = cancelationToken;
            this.serviceToMonitor = serviceToMonitor;
            this.pollingStrategy = pollingStrategy;
        }

        private ServiceMonitorTask()
        {
            observerSet = new ObserverSet<ServiceReadinessChangeEvent>();
        }
        #endregion
        #region Events

        public event EventHandler HasObserversChanged;

        #endregion
        #region Public Properties

        public object SynchronizationObject
        {
            get
            {
                return synchronizationObject;
            }
        }

        public bool HasObservers
        {
            get
            {
                return observerSet != null && observerSet.HasObservers;
            }
        }

        public IMonitorableService ServiceBeingMonitored
        {
            get
            {
                return serviceToMonitor;
            }
        }

        #endregion
        #region Public Methods

        public void Run()
        {
            // A second call throws, whether or not the first has finished.
            if (hasRun)
            {
                throw new InvalidOperationException(ErrorMessages.CanOnlyRunOnce);
            }

            hasRun = true;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            try
            {
                while (true)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    try
                    {
                        serviceToMonitor.VerifyIsReady();
                        var isReady = serviceToMonitor.IsReady;
                        if (lastValueForIsReady != isReady)
                        {
                            lastValueForIsReady = isReady;
                            observerSet.Broadcast(new ServiceReadinessChangeEvent(isReady));
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing check is reported to observers and polling continues;
                        // lastValueForIsReady keeps its old value.
                        observerSet.Broadcast(ex);
                    }

                    // The strategy sees time since Run started, not since the last poll.
                    TimeSpan? delay = pollingStrategy.GetDelay(stopWatch.ElapsedMilliseconds);
                    if (delay == null)
                    {
                        return;
                    }

                    // Wait until delay duration, or, until the task is cancelled
                    if (cancellationToken.WaitHandle.WaitOne(delay.Value))
                    {
                        // WaitOne returned true because the token was cancelled during the wait;
                        // throwing joins the same path as the check at the top of the loop.
                        throw new OperationCanceledException(cancellationToken);
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Observers get the cancellation, and the rethrow lets the Task started with this
                // token end as canceled.
                observerSet.Broadcast(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, for example from the strategy, are logged and swallowed; the
                // finally block still runs.
                Logger.Error(GetType().FullName + ":Run()", ex);
            }
            finally
            {
                // The set is swapped before raising the event so a handler reading HasObservers
                // sees the fresh set, not the finished one.
                var oldObserverSet = observerSet;
                observerSet = new ObserverSet<ServiceReadinessChangeEvent>();

                // Notify that we no longer have observers
                OnHasObserversChanged();

                oldObserverSet.BroadcastEnd();
            }
        }

        public IDisposable Subscribe(IObserver<ServiceReadinessChangeEvent> observer)
        {
            // The callback handed to observerSet raises HasObserversChanged, which SystemMonitor
            // uses to cancel the task once HasObservers is false.
            var disposable = observerSet.Subscribe(observer, () =>
            {
                OnHasObserversChanged();
            });

            // Notify that we have observers
            OnHasObserversChanged();

            return disposable;
        }

        #endregion

        #region Private Methods

        private void OnHasObserversChanged()
        {
            if (HasObserversChanged != null)
            {
                HasObserversChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}

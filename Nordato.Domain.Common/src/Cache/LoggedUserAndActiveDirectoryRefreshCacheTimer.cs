/*
 * Periodically refreshes the logged-in user Active Directory caches and then runs a recipient
 * cache refresh limited to logged-in users. Start reads the interval in minutes and creates the
 * timer when that value is positive and differs from the current one. Each tick runs under a
 * reentrancy guard: it stops the timer, runs both refreshes, reads the interval again, and
 * restarts the timer in finally. Ticks therefore never overlap, and the next interval counts from
 * the end of the work. Failures are logged and do not end the schedule.
 */
using System;
using System.Timers;

using log4net;

using Nordato.Common.Threading;
using Nordato.Domain.Common.Global;

namespace Nordato.Domain.Common.Cache
{
    public class LoggedUserAndActiveDirectoryRefreshCacheTimer
    {
        private readonly ILoginUserActiveDirectoryCacheManager loggedInUserCache;
        private readonly IActiveDirectoryCacheManager activeDirectoryCacheManager;
        private readonly Func<int> getTimeHandler;
        private Timer refreshCacheTimer;
        private int refreshCacheInterval;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LoggedUserAndActiveDirectoryRefreshCacheTimer));
        private readonly IActionReentrancyGuard reentrancyGuard = new ActionReentrancyGuard();

        public LoggedUserAndActiveDirectoryRefreshCacheTimer(ILoginUserActiveDirectoryCacheManager loggedInUserCacheUserActiveDirectoryCacheManager,
            IActiveDirectoryCacheManager activeDirectoryCacheManager, Func<int> getTimeHandler = null)
        {
            loggedInUserCache = loggedInUserCacheUserActiveDirectoryCacheManager;
            this.activeDirectoryCacheManager = activeDirectoryCacheManager;
            // Without a delegate, the interval comes from global configuration; it is read again
            // on each Start and after each refresh.
            this.getTimeHandler = getTimeHandler ?? GlobalContextReader.GetLoggedInUserRefreshCacheInterval;
        }

        public void Start()
        {
            var time = getTimeHandler();

            // A zero or negative value keeps the existing interval; if none was ever set, Start
            // returns without starting a timer.
            if (time > 0 && refreshCacheInterval != time)
            {
                refreshCacheInterval = time;
                Logger.DebugFormat("Logged-in user refresh cache interval: {0} minutes", refreshCacheInterval);
                // For example, 5 minutes gives 300000.
                refreshCacheTimer = new Timer(refreshCacheInterval * 60 * 1000);    // timer interval expects milliseconds
                refreshCacheTimer.Elapsed += RefreshCacheForLoggedActiveDirectoryUsers;
            }
            if (refreshCacheInterval <= 0) return;
            refreshCacheTimer.Start();
        }

        private void RefreshCacheForLoggedActiveDirectoryUsers(object source, ElapsedEventArgs e)
        {
            reentrancyGuard.Invoke(() =>
            {
                // refreshCacheTimer.Enabled would be the natural thing to do here, but then a race condition creeps in 
                // between the alteration of the AutoReset of the timer in reentrancyGuard action and resetting it afterwards so flipping the mothods more natural here
                Stop();

                try
                {
                    loggedInUserCache.RefreshActiveDirectoryLoginUsersCaches();

                    // The Active Directory settings are read again on every tick, so configuration
                    // changes apply from the next refresh. Passing true limits the recipient
                    // refresh to entries used by session users on this machine.
                    var adIdleTime = GlobalContextReader.GetActiveDirectoryTimeToIdle();
                    var adTimeToDie = GlobalContextReader.GetActiveDirectoryTimeToDie();
                    var adDomain = GlobalContextReader.GetActiveDirectoryDomain();
                    var adUseGlobalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();

                    activeDirectoryCacheManager.RefreshRecipientCache(adUseGlobalCatalog, adDomain, adIdleTime, adTimeToDie, true);

                    var time = getTimeHandler();

                    // A changed positive interval is applied to the existing timer, which is then
                    // restarted; zero or less keeps the old interval.
                    if (refreshCacheInterval != time && time > 0)
                    {
                        refreshCacheInterval = time;
                        Logger.DebugFormat("New logged-in user refresh cache interval: {0}", refreshCacheInterval);
                        refreshCacheTimer.Interval = refreshCacheInterval * 60 * 1000;  // timer interval expects milliseconds
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Logged-in user and recipient cache refresh failed", ex);
                }
                finally
                {
                    // Runs even after a failure, so the schedule continues.
                    refreshCacheTimer.Start();
                }
            });
        }

        public void Stop()
        {
            refreshCacheTimer.Stop();
        }
    }
}

/*
 * Polling schedule keyed on total elapsed time: 10-second delays before 60,000 ms, one-minute
 * delays before 600,000 ms, then null to stop. Example: 59,999 ms gives 10 s, 600,000 ms gives
 * null.
 */
using System;

namespace Nordato.Runtime.Monitoring
{
    internal class EachTenSecondsForOneMinuteThenEachMinuteForNinePollingStrategy : IPollingStrategy
    {
        private static TimeSpan every10Seconds = new TimeSpan(0, 0, 0, 10);
        private static TimeSpan everyMinute = new TimeSpan(0, 0, 1, 0);
        public TimeSpan? GetDelay(long ellapsedMilliseconds)
        {
            if (ellapsedMilliseconds < 60000)
            {
                return every10Seconds;
            }
            else if (ellapsedMilliseconds < 600000)
            {
                return everyMinute;
            }

            return null;
        }
    }
}

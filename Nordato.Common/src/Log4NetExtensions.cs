using log4net;
using System.Diagnostics;

/// <summary>
/// Useful helper methods for interacting with Log4Net
/// </summary>
namespace Nordato.Common
{
    /// <summary>
    /// Stopwatch helpers that log elapsed milliseconds at Debug level.
    /// </summary>
    public static class Log4NetExtensions
    {
        /// <summary>
        /// Starts a timer for a specific method
        /// </summary>
        /// <param name="logger">The Logger used to log messages</param>
        /// <param name="methodName">The name of the method being timed</param>
        /// <returns>A Stopwatch that can be used later to stop the timer</returns>
        public static Stopwatch StartTimer(this ILog logger, string methodName)
        {
            // The logger and methodName arguments are not used; they only keep call sites
            // symmetrical with the other helpers.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            return sw;
        }

        /// <summary>
        /// Logs the time elapsed from the time specified when StartTimer was called
        /// </summary>
        /// <param name="logger">The Logger used to log messages</param>
        /// <param name="methodName">The name of the method being timed</param>
        /// <param name="message">A message to append the Stopwatch, should specify what exactly is taking so much time</param>
        /// <param name="sw">The Stopwatch specified in the StartTimer method</param>
        public static void LapTime(this ILog logger, string methodName, string message, Stopwatch sw)
        {
            // Elapsed time is cumulative since StartTimer was called and is not reset between
            // laps.
            logger.DebugFormat("{0}: {1}: Stopwatch Lap Time: {2} milliseconds", methodName, message, sw.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// Logs the times leading up to a method being called
        /// </summary>
        /// <param name="logger">The Logger used to log messages</param>
        /// <param name="methodName">The name of the method being called</param>
        /// <param name="message">A description of the method being called</param>
        /// <param name="sw">The Stopwatch specified in the StartTimer method</param>
        public static void LapTimeBefore(this ILog logger, string methodName, string message, Stopwatch sw)
        {
            logger.DebugFormat("{0}: Before {1}: Stopwatch Lap Time: {2} milliseconds", methodName, message, sw.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// Stops the Stopwatch that is being timed during a method
        /// </summary>
        /// <param name="logger">The Logger used to log messages</param>
        /// <param name="methodName">The name of the method being timed</param>
        /// <param name="sw">The Stopwatch specified in the StartTimer method</param>
        public static void StopTimer(this ILog logger, string methodName, Stopwatch sw)
        {
            // Stopping first means the total logged is the final elapsed time.
            sw.Stop();

            logger.DebugFormat("{0}: Stopwatch Total Time: {1} milliseconds", methodName, sw.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// Sets the Log4NetRoot's level to the specified level
        /// </summary>
        /// <param name="logger">The Logger used to set the level</param>
        /// <param name="levelName">A string value for the log level to change the logger to</param>
        public static void SetRootLoggingLevel(this ILog logger, string levelName)
        {
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            // The indexer returns null for an unknown name. Level names are compared the way
            // log4net's LevelMap compares them.
            hierarchy.Root.Level = hierarchy.LevelMap[levelName];
        }
    }    
}

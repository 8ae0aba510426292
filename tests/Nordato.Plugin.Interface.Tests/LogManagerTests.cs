using System;
using System.Linq;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Nordato.Plugin.Interface.Logger;
using Xunit;

namespace Nordato.Plugin.Interface.Tests
{
    public class LogManagerTests
    {
        [Fact]
        public void LoggerFacadeHandsEachCallToLog4Net()
        {
            var memory = new MemoryAppender();
            // Configures the repository of the assembly that holds LogManager, so loggers from the
            // facade write to the memory appender.
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LogManager).Assembly), memory);

            ILog byName = LogManager.GetLogger("Plugins.Office");
            var failure = new InvalidOperationException("locked");
            byName.Debug("starting");
            byName.InfoFormat("read {0} files", 3);
            byName.Warn("slow", failure);
            byName.ErrorFormat("{0} failed", "write");
            LogManager.GetLogger(typeof(LogManagerTests)).Error("typed");

            var events = memory.GetEvents();
            var office = events.Where(e => e.LoggerName == "Plugins.Office").ToArray();
            // Only the "Plugins.Office" events are compared, in call order. The typed logger is
            // checked by its type's full name.
            Assert.Equal(new[] { Level.Debug, Level.Info, Level.Warn, Level.Error }, office.Select(e => e.Level));
            Assert.Equal(new[] { "starting", "read 3 files", "slow", "write failed" }, office.Select(e => e.RenderedMessage));
            // The exception object itself reaches log4net, not its text.
            Assert.Same(failure, office[2].ExceptionObject);
            Assert.Contains(events, e => e.LoggerName == typeof(LogManagerTests).FullName && e.RenderedMessage == "typed");
        }
    }
}

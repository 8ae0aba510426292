using System;
using System.Linq;
using System.Reflection;
using CommonServiceLocator;
using log4net;
using log4net.Appender;
using log4net.Config;
using Nordato.Common.Logging;
using Xunit;

namespace Nordato.Common.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Static, so configuration happens once per class. Events pile up across tests, which is
        /// why the checks use Contains.
        /// </summary>
        private static readonly MemoryAppender Appender = new MemoryAppender();

        static LoggingTests()
        {
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), Appender);
        }

        // Plays the application's container: serves the request logger factory only.
        private sealed class Locator : ServiceLocatorImplBase
        {
            protected override object DoGetInstance(Type serviceType, string key)
            {
                if (serviceType == typeof(ILoggerFactory<IRequestLogger>))
                {
                    return new RequestLoggerFactory();
                }
                throw new ActivationException("not registered: " + serviceType);
            }

            protected override System.Collections.Generic.IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return Enumerable.Empty<object>();
            }
        }

        [Fact]
        public void RequestLoggerFromTheContainerAddsTheRequestIds()
        {
            // The locator provider is global, so each test installs it itself.
            ServiceLocator.SetLocatorProvider(() => new Locator());
            var requestId = Guid.NewGuid();
            var context = new RequestContext("corr-1", requestId, "en", null, false);

            var logger = LoggerManager<IRequestLogger>.Instance.GetLogger(typeof(LoggingTests));
            logger.InfoFormat(context, "Saved {0}", "doc.docx");
            // A null context still appends both labels with empty values.
            logger.Warn(null, "No context");

            var messages = Appender.GetEvents().Select(e => e.RenderedMessage).ToList();
            Assert.Contains("Saved doc.docx Correlation Id=corr-1 RequestId=" + requestId, messages);
            Assert.Contains("No context Correlation Id= RequestId=", messages);
        }

        [Fact]
        public void MissingLoggerFactoryIsReportedAndRethrown()
        {
            ServiceLocator.SetLocatorProvider(() => new Locator());

            // The locator throws for every other factory type. The manager logs that and rethrows
            // an ApplicationException naming the logger type.
            var exception = Assert.Throws<ApplicationException>(() => LoggerManager<IDefaultLogger>.Instance);
            Assert.Contains("IDefaultLogger", exception.Message);
            Assert.Contains(Appender.GetEvents(), e => e.RenderedMessage.StartsWith("No ILoggerFactory was supplied"));
        }
    }
}

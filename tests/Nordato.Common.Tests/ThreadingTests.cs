using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Config;
using Nordato.Common.Threading;
using Xunit;

namespace Nordato.Common.Tests
{
    public class ThreadingTests
    {
        private static readonly MemoryAppender Appender = new MemoryAppender();

        static ThreadingTests()
        {
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), Appender);
        }

        /// <summary>
        /// Instance fields, fresh for every test since xUnit builds a new instance per test.
        /// </summary>
        private int runs;
        private readonly ManualResetEventSlim release = new ManualResetEventSlim();

        private string Lookup(string name, CancellationToken token)
        {
            Interlocked.Increment(ref runs);
            // Blocks until released, for at most 10 s, so calls made meanwhile overlap.
            release.Wait(TimeSpan.FromSeconds(10));
            return "groups of " + name;
        }

        [Fact]
        public void ConcurrentIdenticalCallsShareOneRun()
        {
            var manager = new ExclusiveExecutionManager<string>();
            // A unique user keeps the log match below to this test's events.
            var user = "alice-" + Guid.NewGuid();
            string first = null, second = null;

            var firstThread = new Thread(() => first = manager.Invoke(ct => Lookup(user, ct), 10000));
            firstThread.Start();
            // The second call starts only once the first is inside Lookup; otherwise it could run
            // first and nothing would be joined.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref runs) == 1, 5000));
            var secondThread = new Thread(() => second = manager.Invoke(ct => Lookup(user, ct), 10000));
            secondThread.Start();
            // The second caller says in the log that it joined the running call.
            Assert.True(SpinWait.SpinUntil(() => Appender.GetEvents().Any(e => e.RenderedMessage == "Join exclusive execution of Nordato.Common.Tests.ThreadingTests.Lookup( [" + user + "] [ct] )."), 5000));
            release.Set();
            firstThread.Join();
            secondThread.Join();

            Assert.Equal("groups of " + user, first);
            Assert.Equal("groups of " + user, second);
            // One run means the second caller got the first run's result without calling Lookup.
            Assert.Equal(1, runs);

            // Once every caller has left, the same call runs again.
            Assert.Equal("groups of " + user, manager.Invoke(ct => Lookup(user, ct), 10000));
            Assert.Equal(2, runs);
        }

        [Fact]
        public void DifferentArgumentsRunSeparately()
        {
            // Released up front so every Lookup returns at once.
            release.Set();
            var manager = new ExclusiveExecutionManager<string>();

            Assert.Equal("groups of a", manager.Invoke(ct => Lookup("a", ct), 10000));
            Assert.Equal("groups of b", manager.Invoke(ct => Lookup("b", ct), 10000));
            Assert.Equal(2, runs);
        }

        private static class OtherDirectory
        {
            public static string Lookup(string name, CancellationToken token) => "other " + name;

            public static string Lookup(object id, CancellationToken token) => "id " + id;
        }

        [Fact]
        public void KeysTellApartClassesAndComputedOrBoxedArguments()
        {
            var helper = new ExpressionToStringHelper();
            // Same method name and same argument; only the declaring class differs, and the keys
            // must still differ.
            Expression<Func<CancellationToken, string>> own = ct => Lookup("a", ct);
            Expression<Func<CancellationToken, string>> other = ct => OtherDirectory.Lookup("a", ct);
            Assert.NotEqual(helper.ExpressionToString(own.Body), helper.ExpressionToString(other.Body));

            var n = 1;
            // The keys are built from the captured variable's value at call time. A concatenation
            // and an int passed as object must both be evaluated, or changing n would leave the
            // key unchanged.
            Expression<Func<CancellationToken, string>> computed = ct => Lookup("user" + n, ct);
            Expression<Func<CancellationToken, string>> boxed = ct => OtherDirectory.Lookup(n, ct);
            var computedKey = helper.ExpressionToString(computed.Body);
            var boxedKey = helper.ExpressionToString(boxed.Body);
            n = 2;
            Assert.NotEqual(computedKey, helper.ExpressionToString(computed.Body));
            Assert.NotEqual(boxedKey, helper.ExpressionToString(boxed.Body));
        }

        [Fact]
        public void TimeoutGivesDefault()
        {
            var manager = new ExclusiveExecutionManager<string>();

            var started = DateTime.UtcNow;
            // After 100 ms the caller gets default, here null, while Lookup is still blocked.
            Assert.Null(manager.Invoke(ct => Lookup("slow", ct), 100));
            Assert.True(DateTime.UtcNow - started < TimeSpan.FromSeconds(5));
            // Lets the abandoned Lookup finish instead of waiting out its 10 s.
            release.Set();
        }

        [Fact]
        public void FailureGivesDefault()
        {
            var manager = new ExclusiveExecutionManager<string>();

            // The exception does not reach the caller; it gets default instead.
            Assert.Null(manager.Invoke(ct => Fail(ct), 1000));
        }

        private static string Fail(CancellationToken token)
        {
            throw new InvalidOperationException("directory unreachable");
        }

        [Fact]
        public void ReentrancyGuardRefusesReentryAndRecoversAfterFailure()
        {
            var guard = new ActionReentrancyGuard();
            var outer = 0;
            var inner = 0;

            // A nested Invoke on the same guard is skipped while the outer action runs, without an
            // error.
            guard.Invoke(() =>
            {
                outer++;
                guard.Invoke(() => inner++);
            });
            Assert.Equal(1, outer);
            Assert.Equal(0, inner);

            // An exception is swallowed and the guard is free again afterwards.
            guard.Invoke(() => throw new InvalidOperationException());
            guard.Invoke(() => inner++);
            Assert.Equal(1, inner);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace OfficeHost.Tests
{
    /// <summary>
    /// The one STA thread of a test process on which an add-in runs, as Office runs it on its UI
    /// thread; linked into the add-in test projects that drive OfficeHost's session.
    /// </summary>
    internal sealed class UiThread
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly string host;
        private readonly TimeSpan timeout;
        private Thread thread;

        public UiThread(string host, TimeSpan timeout)
        {
            this.host = host;
            this.timeout = timeout;
        }

        /// <summary>Runs the action on the UI thread and waits for it; its exception is thrown here.</summary>
        public void Run(Action action)
        {
            lock (work)
            {
                if (thread == null)
                {
                    thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true, Name = host + " UI" };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                if (!done.Wait(timeout)) throw new TimeoutException("the " + host + " UI thread did not finish");
            }
            if (error != null) throw new Exception("on the UI thread: " + error.Message, error);
        }

        /// <summary>A TCP port on 127.0.0.1 that nothing listens on now.</summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}

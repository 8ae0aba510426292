/*
 * Base for hand-rolled IAsyncResult objects. A subclass does its work and then calls Complete,
 * which signals a manual-reset event and then runs the optional callback with this instance.
 * Waiters block on AsyncWait, and Dispose releases the event.
 */
using System;
using System.Threading;

namespace Nordato.Metadata.SDK
{
    abstract class AsyncResult : IAsyncResult, IDisposable
    {
        private AsyncCallback _callback;
        private Object _state;
        private ManualResetEvent _manualResetEvent;
        protected bool CompletedSync;

        protected AsyncResult(AsyncCallback callback, object state)
        {
            _callback = callback;
            _state = state;
            _manualResetEvent = new ManualResetEvent(false);
        }

        object IAsyncResult.AsyncState
        {
            get { return _state; }
        }

        public ManualResetEvent AsyncWait
        {
            get { return _manualResetEvent; }
        }

        WaitHandle IAsyncResult.AsyncWaitHandle
        {
            get { return AsyncWait; }
        }

        bool IAsyncResult.CompletedSynchronously
        {
            get { return CompletedSync; }
        }

        bool IAsyncResult.IsCompleted
        {
            // Polls the event with a zero timeout, so it reports completion without blocking;
            // CompletedSync short-circuits when the work finished on the caller's thread.
            get { return CompletedSync || _manualResetEvent.WaitOne(0, false); }
        }

        public void Complete()
        {
            // The event is set before the callback runs, so a callback that waits on AsyncWait
            // returns at once.
            _manualResetEvent.Set();
            if (_callback != null)
                _callback(this);
        }

        public void Dispose()
        {
            _manualResetEvent.Close();
            _manualResetEvent = null;
            _state = null;
            _callback = null;
        }
    }
}

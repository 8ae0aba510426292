using System;
using System.Threading;

namespace Nordato.Domain.Types.Helpers.Observation
{
    /// <summary>
    /// Runs the given action on the given instance when disposed; only the first Dispose runs it.
    /// </summary>
    public class ActionOnDispose<T> : IDisposable
    {
        private readonly T instance;
        private Action<T> action;

        public ActionOnDispose(T instance, Action<T> action)
        {
            this.instance = instance;
            this.action = action;
        }

        public void Dispose()
        {
            var toRun = Interlocked.Exchange(ref action, null);
            if (toRun != null)
            {
                toRun(instance);
            }
        }
    }
}

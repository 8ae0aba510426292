using System;

namespace Nordato.Domain.Types.Helpers.Observation
{
    /// <summary>
    /// An observable whose subscriptions are handled by the given delegate.
    /// </summary>
    public class DelegatedObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public DelegatedObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }
}

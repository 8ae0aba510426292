/*
 * Keeps a locked list of IObserver<T> and sends each value, error or completion to every observer
 * in it. Observable hands out a DelegatedObservable that routes subscriptions back to Subscribe,
 * and each subscription returns an ActionOnDispose that removes the observer and then runs the
 * optional callback. BroadcastEnd sends OnCompleted once and empties the list. Dispose runs
 * BroadcastEnd and then marks the set disposed, after which broadcasting and subscribing throw.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Properties;

namespace Nordato.Domain.Types.Helpers.Observation
{
	public class ObserverSet<T> : IDisposable
	{
		~ObserverSet()
		{
			Dispose(false);
		}

		private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
		private readonly object syncLock = new object();
		private readonly DelegatedObservable<T> observable;
		private bool disposed;
		private bool endWasBroadcasted;

		public ObserverSet()
		{
			observable = new DelegatedObservable<T>(Subscribe);
		}

		public bool HasObservers
		{
			get
			{
				lock (syncLock)
				{
					return observers.Count > 0;
				}
			}
		}

		public IObservable<T> Observable
		{
			get { return observable; }
		}

		public virtual void Broadcast(T message)
		{
			if (disposed)
			{
				throw new InvalidOperationException(ErrorMessages.AlreadyDisposed);
			}

			lock (syncLock)
			{
				// The loop runs over a copy because the lock is re-entrant. An observer that
				// disposes its subscription inside OnNext removes itself from the live list on
				// this same thread, which would break a foreach over that list.
				foreach (var observer in observers.ToArray())
				{
					observer.OnNext(message);
				}
			}
		}

		public virtual void Broadcast(Exception exception)
		{
			if (disposed)
			{
				throw new InvalidOperationException(ErrorMessages.AlreadyDisposed);
			}

			lock (syncLock)
			{
				foreach (var observer in observers.ToArray())
				{
					observer.OnError(exception);
				}
			}
		}

		public virtual IDisposable Subscribe(IObserver<T> observer)
		{
			return Subscribe(observer, null);
		}

		public virtual IDisposable Subscribe(IObserver<T> observer, Action onDisposeComplete)
		{
			if (disposed)
			{
				throw new InvalidOperationException(ErrorMessages.AlreadyDisposed);
			}

			lock (syncLock)
			{
				observers.Add(observer);
			}

			return new ActionOnDispose<ObserverSet<T>>(this, t =>
			{
				t.Unsubscribe(observer);
				if (onDisposeComplete != null)
				{
					onDisposeComplete();
				}
			});
		}

		public void BroadcastIfObservers(Func<T> createEvent)
		{
			if (disposed)
			{
				throw new InvalidOperationException(ErrorMessages.AlreadyDisposed);
			}

			createEvent.CheckNotNull("createEvent");
			// HasObservers is checked first so that createEvent runs only when at least one
			// observer is registered.
			if (HasObservers)
			{
				var broadcastEvent = createEvent();
				Broadcast(broadcastEvent);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public virtual void BroadcastEnd()
		{
			if (disposed)
			{
				throw new InvalidOperationException(ErrorMessages.AlreadyDisposed);
			}

			lock (syncLock)
			{
				// The flag turns every call after the first into a no-op, including the one
				// Dispose makes.
				if (endWasBroadcasted)
				{
					return;
				}

				foreach (var observer in observers.ToArray())
				{
					observer.OnCompleted();
				}

				observers.Clear();
				endWasBroadcasted = true;
			}
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if (disposed)
			{
				return;
			}

			// Completion has to be sent before disposed is set, because BroadcastEnd throws once
			// disposed is true.
			BroadcastEnd();
			disposed = true;
		}

		private void Unsubscribe(IObserver<T> observer)
		{
			lock (syncLock)
			{
				observers.Remove(observer);
			}
		}
	}
}

/*
 * Wraps a request with a commit handler so a caller can commit, cancel or abandon a metadata
 * change. Commit runs the handler at most once and stores its result as Response, and cancelling
 * first stops it from running; disposing an operation that was neither committed nor cancelled
 * raises Abandonned, then releases request and response.
 */
using System;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	public class MetadataOperation<TRequest, TResponse> : IMetadataOperation, IDisposable where TRequest : class where TResponse : class
	{
		private readonly Func<TRequest, TResponse> commit;
		private bool wasCommitted;
		private bool wasCancelled;
		private bool? successful;
		private bool isDisposed;
		private readonly object syncLock = new Object();

		public MetadataOperation(TRequest request, Func<TRequest, TResponse> onCommit)
		{
			onCommit.CheckNotNull("handler");

			this.Id = Guid.NewGuid();
			this.Request = request;
			this.commit = onCommit;
		}

		public Guid Id { get; private set; }

		public event EventHandler Committed;
		public event EventHandler Cancelled;
		public event EventHandler Abandonned;

		public virtual bool WasCommitted
		{
			get { return wasCommitted; }
		}

		public bool Successful
		{
			get { return successful ?? false; }
			set { if (successful == null) successful = value; } // can only be set once
		}

		public bool IsDisposed
		{
			get { return isDisposed; }
		}

		public virtual MetadataOperation<TRequest, TResponse> Commit()
		{
			if (!wasCommitted && !wasCancelled && commit != null)
			{
				this.Response = commit(Request);
				if (Committed != null) Committed(this, EventArgs.Empty);
				// Set only after the handler and the Committed subscribers return, so if either
				// throws the operation is not marked committed.
				wasCommitted = true;
			}
			return this;
		}

		public virtual void Cancel()
		{
			wasCancelled = true;
			if (Cancelled != null)
				Cancelled(this, EventArgs.Empty);
		}

		public MetadataOperation<TRequest, TResponse> Complete(bool commit)
		{
			if (commit)
				return this.Commit();
			else
			{
				this.Cancel();
				// Cancelling yields null, so callers must check the result before reading
				// Response.
				return null;
			}
		}

		public TRequest Request { get; private set; }
		public TResponse Response { get; private set; }

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			lock (syncLock)
			{
				if (!this.IsDisposed)
				{
					// Raised only for operations left open; disposing after Commit or Cancel skips
					// it.
					if (!wasCommitted && !wasCancelled)
						if (Abandonned != null) Abandonned(this, EventArgs.Empty);
					if (Request is IDisposable) (Request as IDisposable).Dispose();
					Request = null;
					if (Response is IDisposable) (Response as IDisposable).Dispose();
					Response = null;
				}
				isDisposed = true;
			}
		}
	}
}

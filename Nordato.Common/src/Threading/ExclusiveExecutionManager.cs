/*
 * Lets concurrent callers of Invoke share a single run of the same function. Calls whose
 * expressions produce the same key join the run already in flight instead of starting another, and
 * all of them get its result. The dictionary of runs in flight is guarded by syncRoot. Each
 * ExclusiveTask counts the callers that joined it, and when the last one leaves, the task is
 * removed and its CancellationTokenSource disposed. Timeouts and failures are logged and return
 * default(TResult) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Nordato.Common.Logging;

namespace Nordato.Common.Threading
{
	public class ExclusiveExecutionManager<TResult> : IExclusiveExecutionManager<TResult>
	{
		private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ExclusiveExecutionManager<TResult>));

		private readonly object syncRoot = new object();

		private readonly Dictionary<string, ExclusiveTask> exclusiveTasks = new Dictionary<string, ExclusiveTask>();

		private readonly ExpressionToStringHelper expressionToStringHelper = new ExpressionToStringHelper();

		/// <summary>
		/// The first caller fixes the timeout. Later callers that join inherit it and their own
		/// timeOutInMilliseconds is ignored.
		/// </summary>
		public TResult Invoke(Expression<Func<CancellationToken, TResult>> function, int timeOutInMilliseconds)
		{
			var result = default(TResult);

			ExclusiveTask exclusiveTask = null;

			// If the expression cannot be turned into text, the key is a new Guid, so that call
			// never shares a run.
			var functionKey = GetFunctionKey(function);

			try
			{
				lock (syncRoot)
				{
					if (exclusiveTasks.TryGetValue(functionKey, out exclusiveTask))
					{
						Logger.DebugFormat("Join exclusive execution of {0}.", functionKey);
						// Joining under syncRoot keeps the caller count consistent with Leave,
						// which also runs under the lock.
						exclusiveTask.Join();
					}
					else
					{
						Logger.DebugFormat("Create new exclusive execution of {0}.", functionKey);
						// The function is compiled only when a new run is created. The constructor
						// starts it at once and counts the creator as its first caller.
						exclusiveTask = new ExclusiveTask(function.Compile(), timeOutInMilliseconds);
						exclusiveTasks.Add(functionKey, exclusiveTask);
					}
				}

				// Throws OperationCanceledException once the timeout cancels the token, even if
				// the function is still running. A fault inside the function arrives as an
				// AggregateException.
				exclusiveTask.Wait();

				Logger.DebugFormat("Exclusive execution of {0} completed successfully.", functionKey);

				result = exclusiveTask.GetResult();
			}
			catch (OperationCanceledException exception)
			{
				Logger.DebugFormat("Exclusive execution of {0} timed out ==> {1}", functionKey, exception);
				Logger.InfoFormat("Exclusive execution of {0} timed out.", functionKey);
			}
			catch (AggregateException aggregateException)
			{
				foreach (var exception in aggregateException.InnerExceptions)
				{
					Logger.ErrorFormat("Exclusive execution of {0} failed ==> {1}", functionKey, exception);
				}
			}
			catch (Exception exception)
			{
				Logger.ErrorFormat("Exclusive execution of {0} failed ==> {1}", functionKey, exception);
			}
			finally
			{
				lock (syncRoot)
				{
					// Stays null if something threw before a task was found or created, and then
					// there is nothing to leave.
					if (exclusiveTask != null)
					{
						exclusiveTask.Leave();

						// Once the last caller leaves, the entry is removed, so the next Invoke
						// with the same key starts a fresh run.
						if (exclusiveTask.AllThreadsLeft())
						{
							exclusiveTasks.Remove(functionKey);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Creates a string key of an expression function.
		/// </summary>
		/// <param name="function"></param>
		/// <returns></returns>
		private string GetFunctionKey(Expression<Func<CancellationToken, TResult>> function)
		{
			var functionKey = string.Empty;

			try
			{
				functionKey = expressionToStringHelper.ExpressionToString(function.Body);
			}
			catch (ExpressionToStringException)
			{
				functionKey = Guid.NewGuid().ToString();
			}
			
			return functionKey;
		}

		class ExclusiveTask
		{
			private readonly Task<TResult> exclusiveTask;
			private readonly CancellationTokenSource cts;
			/// <summary>
			/// A plain int, changed only while the owning manager holds syncRoot.
			/// </summary>
			private int joinedThreads;

			public ExclusiveTask(Func<CancellationToken, TResult> function, int timeOutInMilliseconds)
			{
				cts = new CancellationTokenSource();
				// The timeout counts from creation, not from each caller's arrival. With 5000 ms,
				// a caller that joins after 4000 ms waits at most about 1000 ms.
				cts.CancelAfter(timeOutInMilliseconds);
				var token = cts.Token;

				// Passing the token lets a run that was cancelled before it started be skipped.
				// The function gets the same token so it can stop itself.
				exclusiveTask = Task.Factory.StartNew(() => function.Invoke(token), token);

				Join();
			}

			public void Join()
			{
				joinedThreads++;
			}

			public void Wait()
			{
				exclusiveTask.Wait(cts.Token);
			}

			public TResult GetResult()
			{
				return exclusiveTask.Result;
			}

			public void Leave()
			{
				joinedThreads--;

				if (AllThreadsLeft())
				{
					// Disposed only when the count reaches zero, because until then other callers
					// are still waiting on its token.
					cts.Dispose();
				}
			}

			public bool AllThreadsLeft()
			{
				return joinedThreads == 0;
			}
		}
	}
}

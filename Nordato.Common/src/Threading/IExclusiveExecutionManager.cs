using System;
using System.Linq.Expressions;
using System.Threading;

namespace Nordato.Common.Threading
{
	public interface IExclusiveExecutionManager<TResult>
	{
		/// <summary>
		/// The function is an expression, not a delegate, so its call and argument values can be
		/// read.
		/// </summary>
		TResult Invoke(Expression<Func<CancellationToken, TResult>> function, int timeOutInMilliseconds);
	}
}

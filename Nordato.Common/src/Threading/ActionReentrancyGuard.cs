namespace Nordato.Common.Threading
{
	#region Using Directives

	using System;
	using System.Threading;

	using log4net;
	#endregion

	/// <summary>
	/// An action reentrancy guard.
	/// </summary>
	public class ActionReentrancyGuard : IActionReentrancyGuard
  {
    #region Table of Contents

    // Static Variables
    // - Log

    // Instance Variables
    // - In Use

    #endregion

    #region Static Variables

    /// <summary>
    /// Log
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(typeof(ActionReentrancyGuard));

		#endregion

    #region Instance Variables

    /// <summary>
    /// 1 while an action runs, 0 otherwise; changed only through the CompareExchange below and
    /// reset in finally.
    /// </summary>
    private int inUse;

    #endregion

    #region Methods - instance

		/// <summary>
		/// Invoke method.
		/// </summary>
		/// <param name="action">
		/// ACTION delegate.
		/// </param>
		public void Invoke(Action action)
    {
      // Atomically claims the flag. A call that comes in from another thread or from inside the
      // action while it is set is skipped at once and does not wait or run later.
      if (Interlocked.CompareExchange(ref inUse, 1, 0) == 0)
      {
        try
        {
          action();
        }
        catch (Exception e)
        {

          // Exceptions are logged and swallowed, so the caller never learns the action failed.
          Logger.ErrorFormat("Invoke() failed ==> {0}", e);
        }
        finally
        {
          // Always releases the flag, even after an exception, so later calls can run.
          inUse = 0;
        }
      }
    }

    #endregion
  }
}

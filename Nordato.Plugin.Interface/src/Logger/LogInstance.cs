/*
 * Adapter that forwards each ILog call unchanged to a wrapped log4net logger. Plugin code depends
 * only on ILog, while log4net's configuration decides filtering, formatting and output. Only
 * LogManager builds it, since the class is internal.
 */
using System;

namespace Nordato.Plugin.Interface.Logger
{
	internal class LogInstance : ILog
	{
		/// <summary>
		/// Set once in the constructor from the logger that LogManager obtained from log4net.
		/// </summary>
		private readonly log4net.ILog _log;

		public LogInstance(log4net.ILog log)
		{
			_log = log;
		}

		public void Debug(string message, Exception exc = null)
		{
			_log.Debug(message, exc);
		}

		/// <summary>
		/// The format string and arguments go to log4net as they are, so formatting happens there.
		/// </summary>
		public void DebugFormat(string message, params object[] parameters)
		{
			_log.DebugFormat(message, parameters);
		}

		public void Info(string message, Exception exc = null)
		{
			_log.Info(message, exc);
		}

		public void InfoFormat(string message, params object[] parameters)
		{
			_log.InfoFormat(message, parameters);
		}

		public void Warn(string message, Exception exc = null)
		{
			_log.Warn(message, exc);
		}

		public void WarnFormat(string message, params object[] parameters)
		{
			_log.WarnFormat(message, parameters);
		}

		public void Error(string message, Exception exc = null)
		{
			_log.Error(message, exc);
		}

		public void ErrorFormat(string message, params object[] parameters)
		{
			_log.ErrorFormat(message, parameters);
		}
	}
}

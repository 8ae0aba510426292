/*
 * Wraps one log4net ILog and forwards every call to it unchanged, at four levels (Debug, Info,
 * Warn, Error), each with a plain, an exception and a format variant. Subclasses reach the same
 * log4net logger through the protected Logger field, so they can add context to messages and still
 * write to the same named logger.
 */
using log4net;
using System;
using Nordato.Common;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// Central logging class for handling all logging in the application
	/// </summary>
	public class DefaultLogger : IDefaultLogger, ILogger
	{
		// Variables
		protected readonly ILog Logger;

		// Methods
		public DefaultLogger(ILog logger)
		{
			// The ILog given here decides which log4net logger name every message is written
			// under.
			this.Logger = logger;
		}

		public void Debug(String message)
		{
			this.Logger.Debug(message);
		}

		public void Debug(String message, Exception exception)
		{
			this.Logger.Debug(message, exception);
		}

		/// <summary>
		/// The format string and parameters go to log4net as they are, and log4net fills in the
		/// placeholders.
		/// </summary>
		public void DebugFormat(String message, params Object[] parameters)
		{
			this.Logger.DebugFormat(message, parameters);
		}

		public void Info(String message)
		{
			this.Logger.Info(message);
		}

		public void Info(String message, Exception exception)
		{
			this.Logger.Info(message, exception);
		}

		public void InfoFormat(String message, params Object[] parameters)
		{
			this.Logger.InfoFormat(message, parameters);
		}

		public void Warn(String message)
		{
			this.Logger.Warn(message);
		}

		public void Warn(String message, Exception exception)
		{
			this.Logger.Warn(message, exception);
		}

		public void WarnFormat(String message, params Object[] parameters)
		{
			this.Logger.WarnFormat(message, parameters);
		}

		public void Error(String message)
		{
			this.Logger.Error(message);
		}

		public void Error(String message, Exception exception)
		{
			this.Logger.Error(message, exception);
		}

		public void ErrorFormat(String message, params Object[] parameters)
		{
			this.Logger.ErrorFormat(message, parameters);
		}
	}
}

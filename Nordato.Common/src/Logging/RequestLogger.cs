/*
 * Extends DefaultLogger with overloads that take a RequestContext. Each overload appends the
 * context's correlation id and request id to the message and writes it through the same log4net
 * logger. Only Error has an overload that takes both a context and an exception. The inherited
 * overloads without a context still work unchanged.
 */
using log4net;
using System;
using Nordato.Common;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// Logger that allows for request context
	/// </summary>
	public class RequestLogger : DefaultLogger, IRequestLogger, ILogger
	{
		public RequestLogger(ILog logger) : base(logger)
		{
		}

		#region Implementation of IRequestLogger

		public void Debug(RequestContext requestContext, string message)
		{
			this.Logger.Debug(FormatMessage(message, requestContext));
		}

		public void DebugFormat(RequestContext requestContext, string message, params object[] parameters)
		{
			// The ids are appended to the format string before log4net fills the placeholders, so
			// the parameters still fill the {0}-style slots of the caller's message.
			this.Logger.DebugFormat(FormatMessage(message, requestContext), parameters);
		}

		public void Info(RequestContext requestContext, string message)
		{
			this.Logger.Info(FormatMessage(message, requestContext));
		}

		public void InfoFormat(RequestContext requestContext, string message, params object[] parameters)
		{
			this.Logger.InfoFormat(FormatMessage(message, requestContext), parameters);
		}

		public void Warn(RequestContext requestContext, string message)
		{
			this.Logger.Warn(FormatMessage(message, requestContext));
		}

		public void WarnFormat(RequestContext requestContext, string message, params object[] parameters)
		{
			this.Logger.WarnFormat(FormatMessage(message, requestContext), parameters);
		}

		public void Error(RequestContext requestContext, string message)
		{
			this.Logger.Error(FormatMessage(message, requestContext));
		}

		public void Error(RequestContext requestContext, string message, Exception exception)
		{
			this.Logger.Error(FormatMessage(message, requestContext), exception);
		}

		public void ErrorFormat(RequestContext requestContext, string message, params object[] parameters)
		{
			this.Logger.ErrorFormat(FormatMessage(message, requestContext), parameters);
		}

		#endregion

		/// <summary>
		/// Builds the suffix that every context overload shares.
		/// </summary>
		private static string FormatMessage(string message, RequestContext requestContext)
		{
			// For message "Saved" with correlation id "abc" this gives "Saved Correlation Id=abc
			// RequestId=" followed by the Guid text. With a null context it gives "Saved
			// Correlation Id= RequestId=".
			return message + " Correlation Id=" + (requestContext?.CorrelationId ?? string.Empty) + " RequestId=" + (requestContext?.RequestId.ToString() ?? string.Empty);
		}
	}
}

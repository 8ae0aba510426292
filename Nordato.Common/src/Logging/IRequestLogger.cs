using System;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// A logger whose overloads take the <see cref="RequestContext"/> of the request being served.
	/// </summary>
	public interface IRequestLogger : ILogger
	{
		void Debug(RequestContext requestContext, string message);
		void DebugFormat(RequestContext requestContext, string message, params object[] parameters);
		void Info(RequestContext requestContext, string message);
		void InfoFormat(RequestContext requestContext, string message, params object[] parameters);
		void Warn(RequestContext requestContext, string message);
		void WarnFormat(RequestContext requestContext, string message, params object[] parameters);
		void Error(RequestContext requestContext, string message);
		/// <summary>
		/// Only Error has a RequestContext overload that also takes an exception. Other levels log
		/// exceptions through the plain ILogger overloads.
		/// </summary>
		void Error(RequestContext requestContext, string message, Exception exception);
		void ErrorFormat(RequestContext requestContext, string message, params object[] parameters);
	}
}

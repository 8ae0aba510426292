using System;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// Logging calls the application makes; implemented over log4net by <see cref="DefaultLogger"/>.
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Each level has a plain, an exception-carrying and a format overload. In the Format
		/// overloads, parameters fill the placeholders in message.
		/// </summary>
		void Debug(String message);
		void Debug(String message, Exception exception);
		void DebugFormat(String message, params Object[] parameters);

		void Info(String message);
		void Info(String message, Exception exception);
		void InfoFormat(String message, params Object[] parameters);

		void Warn(String message);
		void Warn(String message, Exception exception);
		void WarnFormat(String message, params Object[] parameters);

		void Error(String message);
		void Error(String message, Exception exception);
		void ErrorFormat(String message, params Object[] parameters);
	}
}

/*
 * Logging facade for plugins with four levels. The plain methods take a message and an optional
 * exception; the Format variants take a format string and arguments. LogManager hands out
 * implementations backed by log4net.
 */
using System;

namespace Nordato.Plugin.Interface.Logger
{
	public interface ILog
	{
		void Debug(string message, Exception exc = null);
		void DebugFormat(string message, params object[] parameters);
		void Info(string message, Exception exc = null);
		void InfoFormat(string message, params object[] parameters);
		void Warn(string message, Exception exc = null);
		void WarnFormat(string message, params object[] parameters);
		void Error(string message, Exception exc = null);
		void ErrorFormat(string message, params object[] parameters);
	}
}

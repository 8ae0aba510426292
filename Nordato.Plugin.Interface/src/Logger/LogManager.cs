/*
 * Static entry point that asks log4net for a logger by name or by type and wraps it in
 * LogInstance.
 */
using System;

namespace Nordato.Plugin.Interface.Logger
{
	public static class LogManager
	{
		public static ILog GetLogger(string loggerName)
		{
			return new LogInstance(log4net.LogManager.GetLogger(loggerName));
		}

		public static ILog GetLogger(Type type)
		{
		    log4net.ILog logger;
		    try
		    {
		        logger = log4net.LogManager.GetLogger(type);
		    }
		    catch (Exception e)
		    {
		        // The failure goes to the console before the rethrow; a bare throw keeps the
		        // original stack trace.
		        Console.WriteLine($"{e.Message}\r\n{e.InnerException}");
		        throw;
		    }
		    return new LogInstance(logger);
		}
	}
}

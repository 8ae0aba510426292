/*
 * Builds a DefaultLogger around the log4net logger for the given type, so output is named after
 * that type.
 */
using log4net;
using System;
using Nordato.Common;

namespace Nordato.Common.Logging
{
	public class DefaultLoggerFactory : ILoggerFactory<IDefaultLogger>
	{
		// Methods
		public IDefaultLogger GetLogger(Type type)
		{
			return new DefaultLogger(LogManager.GetLogger(type));
		}
	}
}

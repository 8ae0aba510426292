using log4net;
using System;

namespace Nordato.Common.Logging
{
	public class RequestLoggerFactory : ILoggerFactory<IRequestLogger>
	{
		// Methods
		public IRequestLogger GetLogger(Type type)
		{
			// Each call wraps a new RequestLogger around the log4net logger for the type.
			return new RequestLogger(LogManager.GetLogger(type));
		}
	}
}

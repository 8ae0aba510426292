using System;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// T is the logger interface handed out, and type names the class asking for it.
	/// </summary>
	public interface ILoggerFactory<T>
	{
		T GetLogger(Type type);
	}
}

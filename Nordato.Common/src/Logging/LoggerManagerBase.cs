/*
 * Supplies one lock object shared by all LoggerManager<T> types for creating their instances.
 */
using System;
using Nordato.Common;

namespace Nordato.Common.Logging
{
	public abstract class LoggerManagerBase
	{
		protected static readonly Object Lock = new Object();

		protected LoggerManagerBase()
		{
		}
	}
}

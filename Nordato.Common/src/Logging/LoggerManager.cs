/*
 * Lazily creates one LoggerManager for each logger type T the first time Instance is read, and
 * resolves ILoggerFactory<T> from NordatoServiceLocator at that moment. GetLogger then hands every
 * request to that factory. Creation runs under the Lock inherited from LoggerManagerBase, which is
 * a single object shared by every T. If resolution throws or returns null, the failure is logged
 * through a plain DefaultLoggerFactory logger and an ApplicationException is thrown. The instance
 * stays unset in that case, so the next read of Instance tries again.
 */
using Nordato.Common;
using System;

namespace Nordato.Common.Logging
{
	/// <summary>
	/// LoggerMnager provides a common interface for obtaining loggers anywhere in the application
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class LoggerManager<T> : LoggerManagerBase where T : class, ILogger
	{
		private static LoggerManager<T> instance;
		/// <summary>
		/// Static fields of a generic class exist once per T, so each logger type keeps its own
		/// factory.
		/// </summary>
		private static ILoggerFactory<T> loggerFactory;

		private LoggerManager()
		{
		}

		public static LoggerManager<T> Instance
		{
			get
			{
				lock (Lock)
				{
					if (instance == null)
					{
						var serviceLocatorException = string.Empty;
						try
						{
							loggerFactory = NordatoServiceLocator.Instance.GetService<ILoggerFactory<T>>();
						}
						catch (Exception exception)
						{
							serviceLocatorException = exception.Message;
						}

						// Either a thrown exception or a null result from the locator counts as a
						// failed lookup.
						if (loggerFactory == null || !String.IsNullOrEmpty(serviceLocatorException))
						{
							var exception 
								= new ApplicationException(String.Format("The requested logger (type '{0}') was not found by the Service Locater. Message='{1}'", typeof(T).Name, serviceLocatorException));

							// Logs through log4net directly, because no factory for T exists to
							// log with.
							new DefaultLoggerFactory().GetLogger(typeof(LoggerManager<T>))?.Error("No ILoggerFactory was supplied in the container. Change calling code to include an ILoggerFactory<T> in the DI Container.", exception);

							throw exception;
						}

						instance = new LoggerManager<T>();
					}
				}

				return instance;
			}
		}

		public T GetLogger(Type type)
		{
			return loggerFactory.GetLogger(type);
		}
	}
}

namespace Nordato.Runtime
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Defines a class used for resolving exceptions of a specific domain to details suitable for error handling.
	/// </summary>
	public abstract class FaultExceptionResolver<T>
        where T : class
    {
		/// <summary>
		/// Attempts to resolve service fault details from the given exception.
		/// </summary>
		public abstract FaultExceptionDetail GetServiceFaultDetail(Exception ex);

		/// <summary>
		/// Attempts to resolve a service fault from within the current exception.
		/// </summary>
		/// <returns>The resolved service fault, else null if the exception does not contain an embedded service fault exception.</returns>
		public FaultException<T> GetServiceFault(Exception ex)
        {
            return ex as FaultException<T>;
        }
    }
}

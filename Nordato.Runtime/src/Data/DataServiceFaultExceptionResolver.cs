/*
 * Turns a service fault caught on the data service channel into a FaultExceptionDetail that
 * carries its error message and exception type. DataService hands it to its channel helpers for
 * their exception handling.
 */
namespace Nordato.Runtime.Data
{
    using System;
    using Nordato.Runtime.DataServices;
    using System.ServiceModel;

    /// <summary>
    /// Used for resolving exceptions on a settings service
    /// </summary>
    public class DataServiceFaultExceptionResolver : FaultExceptionResolver<ServiceFault>, IFaultExceptionResolver
    {
        /// <summary>
        /// Gets the faults 
        /// </summary>
        public override FaultExceptionDetail GetServiceFaultDetail(Exception ex)
        {
            FaultExceptionDetail detail = null;

            // Null when the exception carries no ServiceFault; the method then returns null rather
            // than an empty detail.
            var fault = GetServiceFault(ex);
            if (fault != null)
            {
                detail = new FaultExceptionDetail
                             {
                                 ErrorMessage = fault.Detail.ErrorMessage,
                                 ExceptionType = fault.Detail.ExceptionType
                             };
            }

            return detail;
        }
    }
}

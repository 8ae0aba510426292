/*
 * Converts an exception into a FaultExceptionDetail: GetServiceFault, inherited from the base
 * resolver, extracts a ServiceFault fault, and its detail's error message and exception type are
 * copied over.
 */
using System;
using System.ServiceModel;
using Nordato.Runtime.Logging;
using Nordato.Runtime.MetadataServices;

namespace Nordato.Runtime.MetadataSystem
{
    public class MetadataFaultExceptionResolver : FaultExceptionResolver<ServiceFault>, IFaultExceptionResolver
    {
        public override FaultExceptionDetail GetServiceFaultDetail(Exception ex)
        {
            FaultExceptionDetail faultExceptionDetail = null;
            var serviceFault = GetServiceFault(ex);
            // When no fault is found the method returns null, not an empty detail.
            if (serviceFault != null)
            {
                faultExceptionDetail = new FaultExceptionDetail
                {
                    ErrorMessage = serviceFault.Detail.ErrorMessage,
                    ExceptionType = serviceFault.Detail.ExceptionType
                };
            }

            return faultExceptionDetail;
        }
    }
}

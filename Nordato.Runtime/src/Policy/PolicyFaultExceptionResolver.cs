/*
 * Converts an exception into a FaultExceptionDetail when it carries a policy-service fault,
 * copying the fault's error message and exception type.
 */
using System;

namespace Nordato.Runtime.Policy
{
    public class PolicyFaultExceptionResolver : FaultExceptionResolver<PolicyServices.ServiceFault>, IFaultExceptionResolver
    {
        #region IFaultExceptionResolver Members

        public override FaultExceptionDetail GetServiceFaultDetail(Exception ex)
        {
            FaultExceptionDetail detail = null;

            // GetServiceFault comes from the base class. When it yields null, this method returns
            // null, so callers must handle a null detail.
            var serviceFaultEx = GetServiceFault(ex);
            if (serviceFaultEx != null)
            {
                detail = new FaultExceptionDetail
                {
                    ErrorMessage = serviceFaultEx.Detail.ErrorMessage,
                    ExceptionType = serviceFaultEx.Detail.ExceptionType
                };
            }

            return detail;
        }

        #endregion
    }
}

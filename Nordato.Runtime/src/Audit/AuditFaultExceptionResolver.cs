namespace Nordato.Runtime.Audit
{
    using System;
    using Nordato.Runtime.AuditServices;

    /// <summary>
    /// Used for resolving exceptions on the audit log service
    /// </summary>
    public class AuditFaultExceptionResolver : FaultExceptionResolver<ServiceFault>, IFaultExceptionResolver
    {
        /// <summary>
        /// Returns null when the exception carries no audit ServiceFault.
        /// </summary>
        public override FaultExceptionDetail GetServiceFaultDetail(Exception ex)
        {
            FaultExceptionDetail detail = null;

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

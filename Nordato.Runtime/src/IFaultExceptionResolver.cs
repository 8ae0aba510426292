using System;

namespace Nordato.Runtime
{
    /// <summary>
    /// Maps an exception to the fault detail a WCF fault exception can carry back to the caller.
    /// </summary>
    public interface IFaultExceptionResolver
    {
        /// <summary>
        /// Gets a concrete service fault that can be passed to a .Net fault exception
        /// </summary>
        FaultExceptionDetail GetServiceFaultDetail(Exception ex);
    }
}

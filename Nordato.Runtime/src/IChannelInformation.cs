/*
 * Holds a service's address and the exception types that may mean it is unavailable.
 */
namespace Nordato.Runtime
{
    using System;
    using System.Collections.Generic;

    public interface IChannelInformation
    {
        Uri ServiceUri { get; set; }
        ICollection<Type> PotentialServiceUnavailableExceptions { get; set; } 
    }
}

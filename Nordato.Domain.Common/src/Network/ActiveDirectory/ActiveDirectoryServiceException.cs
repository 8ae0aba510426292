using System;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Base class for Active Directory Exception   
    /// </summary>
    [Serializable]
    public abstract class ActiveDirectoryServiceException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        protected ActiveDirectoryServiceException()
        {
        }

        /// <summary>
        /// Instantiates an instance of the exception, setting the full message        
        /// </summary>
        /// <param name="message"></param>
        protected ActiveDirectoryServiceException(string message) : base(message)
        {
        }

        /// <summary>
        /// Instantiates an instance of the exception, setting the full and inner message        
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        protected ActiveDirectoryServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

using System;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Active Directory Exception
    /// </summary>
    [Serializable]
    public class ActiveDirectoryException : ActiveDirectoryServiceException
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ActiveDirectoryException()
        {
        }

        /// <summary>
        /// Constructor calling the base class
        /// </summary>
        /// <param name="message"></param>
        public ActiveDirectoryException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor calling the base class
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ActiveDirectoryException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

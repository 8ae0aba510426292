/*
 * Exception type for Active Directory connection failures, derived from
 * ActiveDirectoryServiceException. Its three constructors pass the message and inner exception
 * straight to the base.
 */
namespace Nordato.Domain.Common.Network.ActiveDirectory
{
	using System;
	using System.Security.Permissions;

	[Serializable]
	public class ActiveDirectoryConnectionException : ActiveDirectoryServiceException
	{
		public ActiveDirectoryConnectionException()
		{
		}

		public ActiveDirectoryConnectionException(string message)
			: base(message)
		{
		}

		public ActiveDirectoryConnectionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}

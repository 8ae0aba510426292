/*
 * Marks a failed encryption. Each constructor passes its message, target Uri and inner exception
 * unchanged to CryptographyException, so handlers can catch either type.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.Exceptions
{
	public class EncryptionFailedException : CryptographyException
	{
		public EncryptionFailedException(Uri targetItem) :
			base(targetItem)
		{
		}

		public EncryptionFailedException(string message, Uri targetItem) :
			base(message, targetItem)
		{
		}

		public EncryptionFailedException(string message, Uri targetItem, Exception innerException) :
			base(message, targetItem, innerException)
		{
		}
	}
}

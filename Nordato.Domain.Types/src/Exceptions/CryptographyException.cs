/*
 * A base exception for cryptographic failures that records the Uri of the affected item. Every
 * constructor sets the get-only TargetItem, which nothing else can assign.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.Exceptions
{
	public class CryptographyException : Exception
	{
		public Uri TargetItem
		{
			get;
		}

		public CryptographyException(Uri targetItem)
		{
			TargetItem = targetItem;
		}

		public CryptographyException(string message, Uri targetItem)
			: base(message)
		{
			TargetItem = targetItem;
		}

		public CryptographyException(string message, Uri targetItem, Exception innerException)
			: base(message, innerException)
		{
			TargetItem = targetItem;
		}
	}
}

/*
 * Base event data for transformation notices. It carries a read-only message, which ToString
 * returns unchanged.
 */
using System;

namespace Nordato.Domain.Types.MetadataSystem
{
	public abstract class TransformationEventArgs : EventArgs
	{
		protected TransformationEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }

		public override string ToString()
		{
			return Message;
		}
	}
}

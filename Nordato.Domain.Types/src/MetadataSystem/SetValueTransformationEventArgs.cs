/*
 * Event data for a transformation that set a value at a namespace and path. ToString appends the
 * target to the message, for example "Mapped. Result: [ns:a.b] set to 'x'".
 */
namespace Nordato.Domain.Types.MetadataSystem
{
	public class SetValueTransformationEventArgs : TransformationEventArgs
	{
		public SetValueTransformationEventArgs(
			string message,
			string toNamespace,
			string toPath,
			string toValue)
			: base(message)
		{
			ToNamespace = toNamespace;
			ToPath = toPath;
			ToValue = toValue;
		}

		public string ToNamespace { get; private set; }
		public string ToPath { get; private set; }
		public string ToValue { get; private set; }

		public override string ToString()
		{
			return Message + ". Result: [" + ToNamespace + ":" + ToPath + "] set to '" + ToValue + "'";
		}
	}
}

/*
 * Renders SerializableMetadata as XML text through one shared XmlMetadataStringParser instance. It
 * returns an empty string for null input or when serialization throws.
 */
using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.Extensions
{
	public static class SerializableMetadataExtensions
	{
		private static readonly XmlMetadataStringParser XmlParser = new XmlMetadataStringParser();

		public static string ToXmlString(this SerializableMetadata metadata)
		{
			try
			{
				// The XML serializer gives a new tracking id to metadata whose id is empty, so
				// this call can change its argument.
				return (metadata == null) ? string.Empty : XmlParser.Serialize(metadata);
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}

/*
 * Obsolete alias that derives unchanged from the parser in the MetadataStringParsers namespace.
 * References to it still compile, with a warning.
 */
using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;

namespace Nordato.Domain.Types.MetadataSystem
{
    [System.Obsolete("Use the same class in the Nordato.Domain.Types.MetadataSystem.MetadataStringParsers namespace")]
    public class XmlMetadataStringParser : MetadataStringParsers.XmlMetadataStringParser
    {
    }
}

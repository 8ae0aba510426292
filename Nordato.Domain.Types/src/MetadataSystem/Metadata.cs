using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.Properties;
using ISerializableMetadataValue = Nordato.Domain.Types.MetadataSystem.Serialization.Data.SerializableMetadataValue;

namespace Nordato.Domain.Types.MetadataSystem
{
    public static class Metadata
    {
        private static readonly IMetadataStringParser[] parsers;

        static Metadata()
        {
            // Parser is used as an index into this array, so this order must match the enum
            // values. JSON has no enum value and is reached only by detection.
            parsers = new IMetadataStringParser[]
                      {
                          new XmlMetadataStringParser(),
                          new UserStringMetadataStringParser(),
                          new JsonMetadataStringParser(),
                      };
        }

        public enum Parser
        {
            Xml,
            UserString
        }

        /// <summary>
        /// Takes an existing metadata string and returns a SerializableMetadata object based on the parsing methods available.
        /// </summary>
        /// <param name="metadataString">Metadata string. May be in XML, UserString or JSON format.</param>
        /// <returns>Object representation of requested metadata string.</returns>
        public static SerializableMetadata FromString(string metadataString)
        {
            metadataString.CheckNotNull("metadataString");
            // Detection looks at the first 40 characters, with leading whitespace trimmed. The
            // first parser that accepts them wins, and null is returned if none does.
            var analysisString = metadataString.Substring(0, Math.Min(metadataString.Length, 40)).TrimStart();
            foreach (var parser in parsers)
            {
                if (parser.CanParse(analysisString))
                {
                    return parser.Parse(metadataString);
                }
            }

            return null;
        }

        /// <summary>
        /// Takes an existing metadata string and returns a SerializableMetadata object based on the requested metadata format.
        /// </summary>
        /// <param name="metadata">Metadata string in a valid format</param>
        /// <param name="parser">Desired metadata format.</param>
        /// <returns>Object representation of requested metadata string.</returns>
        public static SerializableMetadata FromString(string metadata, Parser parser)
        {
            metadata.CheckNotNull("metadata");
            return parsers[(int)parser].Parse(metadata);
        }

        /// <summary>
        /// Serializes an object into a string, using the given parser.
        /// </summary>
        /// <param name="metadata">Metadata object to serialize.</param>
        /// <param name="parser">Parser to use for serialization.</param>
        /// <returns>A string containing the serialized metadata.</returns>
        public static string ToString(SerializableMetadata metadata, Parser parser)
        {
            metadata.CheckNotNull("metadata");
            return parsers[(int)parser].Serialize(metadata);
        }

        /// <summary>
        /// Example: "a;\;b;'';c" gives "a", ";b", "" and "c". After a closing quote, the rest of
        /// the value up to the next ';' is dropped. Unexpected quotes are reported only when an
        /// errors list is given.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ISerializableMetadataValue> ValuesFromString(string value, System.Collections.Generic.List<string> errors = null)
        {
            // ';' is the value delimiter. A ';' preceded by '\' is kept as part of the value.
            // Multiple consecutive ';;' are ignored.
            // A value enclosed in quotes is returned even when it is empty.

            if (string.IsNullOrWhiteSpace(value))
            {
                yield break;
            }

            var isEscaping = false;
            var isOpenQuote = false;
            var hasForcedWhitespace = false;

            var sb = new StringBuilder();

            foreach (var currentChar in value)
            {
                switch (currentChar)
                {
                    case ';':
                        if (isEscaping)
                        {
                            if (!hasForcedWhitespace)
                            {
                                sb.Append(currentChar);
                            }
                        }
                        else if ((sb.Length > 0) || hasForcedWhitespace)
                        {
                            yield return sb.ToString();
                            sb.Clear();
                            hasForcedWhitespace = false;
                            isOpenQuote = false;
                        }
                        isEscaping = false;
                        break;
                    case '\'':
                    case '\"':
                        // An escaped quote is both appended and still acts as a quote, so it opens
                        // or closes quoting as well.
                        if (isEscaping && !hasForcedWhitespace)
                        {
                            sb.Append(currentChar);
                        }
                        // The closing quote sets hasForcedWhitespace, which both forces the value
                        // out even when empty and suppresses further characters.
                        if (isOpenQuote)
                        {
                            hasForcedWhitespace = true;
                        }
                        else if (sb.Length == 0)
                        {
                            isOpenQuote = true;
                        }
                        else
                        {
                            errors?.Add(string.Format(ErrorMessages.StringMetadata_UnexpectedQuoteIn_0_, sb.ToString() + currentChar.ToString()));
                        }
                        isEscaping = false;
                        break;
                    case '\\':
                        if (isEscaping)
                        {
                            isEscaping = false;
                            if (hasForcedWhitespace)
                            {
                                break;
                            }
                            sb.Append(currentChar);
                        }
                        else
                        {
                            isEscaping = true;
                        }
                        break;
                    default:
                        if (!hasForcedWhitespace)
                        {
                            sb.Append(currentChar);
                        }
                        isEscaping = false;

                        break;
                }
            }

            if ((sb.Length > 0) || hasForcedWhitespace)
            {
                var result = sb.ToString();
                // A trailing unpaired '\' is stripped from the last value.
                if (isEscaping)
                {
                    yield return result.TrimEnd('\\');
                }
                else
                {
                    yield return result;
                }
            }
        }
    }
}

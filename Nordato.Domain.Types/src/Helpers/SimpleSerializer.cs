using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Nordato.Domain.Types.Helpers
{
    /// <summary>
    /// Data contract serialization to and from text. Serialize writes XML; Deserialize reads XML,
    /// or JSON when the text starts with '{' or '['.
    /// </summary>
    public static class SimpleSerializer
    {
        public static string Serialize(Type type, object instance)
        {
            var serializer = new DataContractSerializer(type);
            var builder = new StringBuilder();
            // No XML declaration is written, so the text begins with the root element.
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                serializer.WriteObject(writer, instance);
            }
            return builder.ToString();
        }

        public static string Serialize<T>(T instance)
        {
            // typeof(T) is the static type, so a derived instance passed as its base type needs to
            // be a known type of the contract.
            return Serialize(typeof(T), instance);
        }

        public static object Deserialize(Type type, string text)
        {
            // A null text throws here.
            var trimmed = text.TrimStart();
            if (trimmed.StartsWith("{", StringComparison.Ordinal) || trimmed.StartsWith("[", StringComparison.Ordinal))
            {
                // The JSON is read from the trimmed text, as UTF-8 bytes.
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(trimmed)))
                {
                    return new DataContractJsonSerializer(type).ReadObject(stream);
                }
            }

            // Serialize never writes JSON, so XML is the only form it round-trips. The XML reader
            // is given the original, untrimmed text.
            using (var reader = XmlReader.Create(new StringReader(text)))
            {
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }

        public static T Deserialize<T>(string text)
        {
            return (T)Deserialize(typeof(T), text);
        }
    }
}

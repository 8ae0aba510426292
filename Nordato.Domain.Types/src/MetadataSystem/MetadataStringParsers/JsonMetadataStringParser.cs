/*
 * Parses metadata from JSON. The framework's JSON reader first turns the text into an XML tree,
 * and the code then walks the elements under the root's Metadata member. The id member sets
 * TrackingId, ns sets Namespace, and each entry of the props array becomes a property; id and ns
 * are also kept as properties of their own. A parse failure is logged at debug level with the
 * input and then rethrown. Serialize is not supported, so this parser only reads.
 */
using log4net;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem.MetadataStringParsers
{
    public class JsonMetadataStringParser : IMetadataStringParser
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(JsonMetadataStringParser));

        public bool CanParse(string hint)
        {
            // Accepts only non-empty hints whose first character after leading spaces and line
            // breaks is '{'. Leading tabs are not skipped.
            return (hint.Length > 0) && hint.TrimStart(' ', '\r', '\n').StartsWith("{");
        }

        public SerializableMetadata Parse(string content)
        {
            var metadata = new SerializableMetadata();

            try
            {
                XDocument xmldoc = null;
                // The text is encoded as UTF-8, which the JSON reader detects when parsing.
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
                {
                    // A default quotas object sets the reader's limits, and input beyond those
                    // limits makes the load throw.
                    XmlDictionaryReaderQuotas myReaderQuotas = new XmlDictionaryReaderQuotas();
                    xmldoc = XDocument.Load(JsonReaderWriterFactory.CreateJsonReader(stream, myReaderQuotas));
                }


                // The JSON reader maps the top-level object to a root element and each member to a
                // child element named by its key. A top-level Metadata member is therefore
                // required; without one the result is null.
                if (xmldoc == null || xmldoc.Root == null || xmldoc.Root.Element("Metadata") == null)
                {
                    return null;
                }


                foreach (var element in xmldoc.Root.Element("Metadata").Elements())
                {
                    if (element.NodeType == XmlNodeType.Element)
                    {
                        SerializableMetadataProperty prop = null;
                        switch (element.Name.LocalName)
                        {
                            case "id":
                                prop = new SerializableMetadataProperty(element.Name.LocalName);
                                prop.Values.Add(element.Value);
                                // A value that is not a GUID throws here, and the catch below logs
                                // it and rethrows.
                                metadata.TrackingId = new System.Guid(element.Value);
                                metadata.Properties.Add(prop);
                                break;
                            case "ns":
                                prop = new SerializableMetadataProperty(element.Name.LocalName);
                                prop.Values.Add(element.Value);
                                metadata.Namespace = element.Value;
                                metadata.Properties.Add(prop);
                                break;
                            case "props":
                                foreach (XElement item in element.Elements())
                                {
                                    prop = null;
                                    // Each props entry is an object whose members become elements
                                    // in their JSON order. The n member starts the property, so a
                                    // vals member that comes before n is skipped, and a second n
                                    // replaces the first property before it is saved.
                                    foreach (var item2 in item.Elements())
                                    {
                                        if (item2.Name.LocalName == "n")
                                        {
                                            prop = new SerializableMetadataProperty(item2.Value);
                                        }
                                        else if (prop != null && item2.Name.LocalName == "vals" && item2.Element("item") != null)
                                        {
                                            // Arrays map to item elements, and only the first item
                                            // of vals is read, taking each of its members named
                                            // value. For example, "vals":[{"value":"x"}] adds x.
                                            foreach (var item3 in item2.Element("item").Elements())
                                            {
                                                if (item3.Name.LocalName == "value")
                                                {
                                                    prop.Values.Add(item3.Value);
                                                }
                                            }
                                        }
                                    }
                                    if (prop != null)
                                    {
                                        metadata.Properties.Add(prop);
                                    }
                                }
                                break;
                        }
                    }
                }

            }
            catch
            {
                Log.DebugFormat("Failed to parse metadata from JSON string '{0}'.", content);
                throw;
            }

            return metadata;
        }

        public string Serialize(SerializableMetadata metadata)
        {
            throw new System.NotSupportedException();
        }
    }

}

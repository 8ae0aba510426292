/*
 * Reads and writes metadata as XML whose root carries an id attribute and a namespace declaration.
 * Each property is an element in that namespace, with its values in a semicolon-separated value
 * attribute and its sub-properties as child elements. XmlMetadataStringParser adds nothing to this
 * parser, so the two behave alike. Serialize also writes an alt element in the document's default
 * namespace, and Parse skips it because it reads only elements in the declared metadata namespace.
 */
using log4net;
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Domain.Types.MetadataSystem.MetadataStringParsers
{
	public class XmlMetadataStringParser : TnxV1MetadataStringParser
	{
	}

	public class TnxV1MetadataStringParser : IMetadataStringParser
	{
		private const string MultiValueSeparator = ";";
		private static readonly string[] MultiValueSeparators = { MultiValueSeparator };
		private static readonly ILog Log = LogManager.GetLogger(typeof(TnxV1MetadataStringParser));

		public bool CanParse(string hint)
		{
			return (hint.Length > 0) && hint.TrimStart(' ', '\r', '\n').StartsWith("<");
		}

		public SerializableMetadata Parse(string content)
		{
			try
			{
				var metadata = new SerializableMetadata();
				var doc = XDocument.Parse(content, LoadOptions.None);
				bool foundMetaNs = false;

				if (doc.Root != null)
				{
					foreach (var attr in doc.Root.Attributes())
					{
						// The value of the last namespace declaration on the root becomes the
						// metadata namespace. If there is none, Parse returns null.
						if (attr.IsNamespaceDeclaration)
						{
							metadata.Namespace = attr.Value;
							foundMetaNs = true;
						}

						// An id that is not a GUID throws FormatException, which is logged and
						// rethrown. A missing id is replaced by a new GUID below.
						if (attr.Name == "id")
						{
							metadata.TrackingId = new Guid(attr.Value);
						}
					}

					if (!foundMetaNs)
					{
						return null;
					}
					if (metadata.TrackingId == System.Guid.Empty)
					{
						metadata.TrackingId = System.Guid.NewGuid();
					}

					foreach (var element in doc.Root.Elements())
					{
						ParseElement(metadata, element, metadata.Namespace);
					}
				}

				return metadata;
			}
			catch
			{
				Log.DebugFormat("Failed to parse metadata from xml '{0}'.", content);
				throw;
			}
		}

		public string Serialize(SerializableMetadata metadata)
		{
			// An empty tracking id is replaced on the passed-in metadata itself, not only in the
			// output.
			if (metadata.TrackingId == System.Guid.Empty)
			{
				metadata.TrackingId = System.Guid.NewGuid();
			}

			// Properties are written as elements qualified by this namespace under the m prefix,
			// while the root element itself stays unqualified.
			var ns = XNamespace.Get(metadata.Namespace);
			var doc = new XDocument(
				new XElement("metadata",
					new XAttribute(XNamespace.Xmlns + "m", ns),
					new XAttribute("id", metadata.TrackingId)
				)
			);

			foreach (var prop in metadata.Properties)
			{
				SerializeElement(doc.Root, prop, ns);
			}

			var sb = new System.Text.StringBuilder();
			var settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;

			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				doc.WriteTo(writer);
			}

			return sb.ToString();
		}

		private void ParseElement(IHaveProperties parent, XElement element, string ns)
		{
			// Elements in any other namespace, such as the alt elements that Serialize writes, are
			// skipped together with their whole subtree.
			if (element.Name.NamespaceName != ns)
			{
				return;
			}

			var metaProp = new SerializableMetadataProperty(element.Name.LocalName);
			XAttribute val = element.Attribute("value");

			if (val != null)
			{
				// Empty segments are dropped, so "a;;b" yields two values, a and b.
				var values = val.Value.Split(MultiValueSeparators, StringSplitOptions.RemoveEmptyEntries).Cast<object>().ToArray();
				metaProp.Values.SetTo(values);
			}

			foreach (var childelement in element.Elements())
			{
				ParseElement(metaProp, childelement, ns);
			}

			parent.Properties.Add(metaProp);
		}

		/// <summary>
		/// Returns whether the property or any of its descendants has values; a property with
		/// neither is not added to its parent. For example, values x and y give an element with
		/// value "x;y" and an alt child whose text is name=x;y.
		/// </summary>
		private bool SerializeElement(XElement element, SerializableMetadataProperty metadata, XNamespace m)
		{
			var metaProp = new XElement(m + metadata.Name);
			bool hasContent = false;

			if (metadata.Values.Count > 0)
			{
				hasContent = true;
				string values = string.Join(MultiValueSeparator, metadata.Values.Select(x => x.ValueAsText).ToArray());
				metaProp.Add(new XAttribute("value", values));
				var alt = new XElement(element.GetDefaultNamespace() + "alt") { Value = metadata.Name + "=" + values };
				metaProp.Add(alt);
			}

			foreach (var subProp in metadata.Properties)
			{
				hasContent |= SerializeElement(metaProp, subProp, m);
			}

			if (hasContent)
			{
				element.Add(metaProp);
			}

			return hasContent;
		}
	}
}

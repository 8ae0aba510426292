// Part of the Office host stand-in (no Office counterpart): what every document, presentation,
// workbook or mail item keeps in memory -- built-in and custom properties, custom XML parts and the
// host's own content -- and how it is saved to a file at its path and read back. The file is a ZIP
// package, as Office's are (the add-ins check for the "PK" signature), holding one stored
// (uncompressed) entry "officeStandIn.xml" (not OOXML); custom XML parts are stored in it as raw elements, so the
// label an add-in stores can be read from the file (ClassifierDialogs' attachment checks do so).
//
// A host stand-in derives from it and saves its own content (slides, sheets, sections, body) in
// SaveContent/LoadContent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace OfficeStandIn
{
    public abstract partial class DocumentStore
    {
        /// <summary>Built-in property names Office gives every document.</summary>
        public static readonly string[] BuiltInNames =
        {
            "Title", "Subject", "Author", "Keywords", "Comments", "Template", "Last Author", "Revision Number",
            "Application Name", "Last Print Date", "Creation Date", "Last Save Time", "Total Editing Time",
            "Number of Pages", "Number of Words", "Number of Characters", "Security", "Category", "Format",
            "Manager", "Company", "Number of Bytes", "Number of Lines", "Number of Paragraphs", "Number of Slides",
            "Number of Notes", "Number of Hidden Slides", "Number of Multimedia Clips", "Hyperlink base",
            "Number of Characters (with spaces)", "Content type", "Content status", "Language", "Document version"
        };

        protected DocumentStore(string host, string applicationName)
        {
            Host = host;
            BuiltInProperties = new DocumentProperties(this, true);
            CustomProperties = new DocumentProperties(this, false);
            XmlParts = new CustomXMLParts(this);
            // Text properties start empty and counts at 0; the dates stay unset until they happen
            // (reading an unset one fails, as in Office).
            foreach (string n in BuiltInNames)
            {
                if (n.StartsWith("Number of") || n == "Revision Number" || n == "Total Editing Time" || n == "Security")
                    BuiltInProperties.SetValue(n, 0, MsoDocProperties.msoPropertyTypeNumber);
                else if (n.EndsWith("Date") || n == "Last Save Time")
                    BuiltInProperties.SetValue(n, null, MsoDocProperties.msoPropertyTypeDate);
                else
                    BuiltInProperties.SetValue(n, string.Empty, MsoDocProperties.msoPropertyTypeString);
            }
            BuiltInProperties.SetValue("Application Name", applicationName, MsoDocProperties.msoPropertyTypeString);
            BuiltInProperties.SetValue("Author", Environment.UserName, MsoDocProperties.msoPropertyTypeString);
            BuiltInProperties.SetValue("Creation Date", DateTime.Now, MsoDocProperties.msoPropertyTypeDate);
            BuiltInProperties.SetValue("Revision Number", 1, MsoDocProperties.msoPropertyTypeNumber);
            BuiltInProperties.PropertiesChanged += (s, e) => MarkChanged();
            CustomProperties.PropertiesChanged += (s, e) => MarkChanged();
            XmlParts.Changed += (s, e) => MarkChanged();
            Changed = false;
        }

        /// <summary>"ppt", "xls", "doc" or "msg": the root's host attribute in the file.</summary>
        public string Host { get; private set; }

        public DocumentProperties BuiltInProperties { get; private set; }

        public DocumentProperties CustomProperties { get; private set; }

        public CustomXMLParts XmlParts { get; private set; }

        /// <summary>Full path once saved or opened; null for a new, never saved document.</summary>
        public string Path { get; set; }

        /// <summary>True when something changed since the last save or open.</summary>
        public bool Changed { get; set; }

        public void MarkChanged() { Changed = true; }

        /// <summary>The host's own content, written under &lt;content&gt;.</summary>
        protected abstract void SaveContent(XElement content);

        protected abstract void LoadContent(XElement content);

        public void WriteFile(string path)
        {
            BuiltInProperties.SetValue("Last Save Time", DateTime.Now, MsoDocProperties.msoPropertyTypeDate);
            XElement root = new XElement("officeStandIn", new XAttribute("host", Host));
            root.Add(WriteProperties("builtInProperties", BuiltInProperties));
            root.Add(WriteProperties("customProperties", CustomProperties));
            foreach (CustomXMLPart part in XmlParts)
            {
                XElement p = new XElement("customXmlPart", new XAttribute("id", part.Id), new XAttribute("builtIn", part.BuiltIn));
                if (part.XML.Length > 0) p.Add(XElement.Parse(part.XML));
                root.Add(p);
            }
            XElement content = new XElement("content");
            SaveContent(content);
            root.Add(content);
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            MemoryStream xml = new MemoryStream();
            root.Save(xml);
            WriteStoredZip(path, EntryName, xml.ToArray());
        }

        /// <summary>
        /// A ZIP with one entry kept uncompressed ("stored"), written by hand because mono's
        /// ZipArchive deflates whatever level is asked.
        /// </summary>
        private static void WriteStoredZip(string path, string name, byte[] data)
        {
            byte[] n = System.Text.Encoding.UTF8.GetBytes(name);
            uint crc = Crc32(data);
            using (FileStream fs = File.Create(path))
            using (BinaryWriter w = new BinaryWriter(fs))
            {
                // local file header
                w.Write(0x04034b50u); w.Write((ushort)20); w.Write((ushort)0x0800); w.Write((ushort)0);
                w.Write((ushort)0); w.Write((ushort)0x21);
                w.Write(crc); w.Write((uint)data.Length); w.Write((uint)data.Length);
                w.Write((ushort)n.Length); w.Write((ushort)0); w.Write(n);
                w.Write(data);
                long central = fs.Position;
                // central directory entry
                w.Write(0x02014b50u); w.Write((ushort)20); w.Write((ushort)20); w.Write((ushort)0x0800); w.Write((ushort)0);
                w.Write((ushort)0); w.Write((ushort)0x21);
                w.Write(crc); w.Write((uint)data.Length); w.Write((uint)data.Length);
                w.Write((ushort)n.Length); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);
                w.Write(0u); w.Write(0u); w.Write(n);
                long end = fs.Position;
                // end of central directory
                w.Write(0x06054b50u); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)1);
                w.Write((uint)(end - central)); w.Write((uint)central); w.Write((ushort)0);
            }
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        /// <summary>The one entry of the package.</summary>
        public const string EntryName = "officeStandIn.xml";

        /// <summary>Reads the container XML of a stand-in file.</summary>
        public static XElement ReadContainer(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (Stream entry = zip.GetEntry(EntryName).Open())
            {
                return XElement.Load(entry);
            }
        }

        public void ReadFile(string path)
        {
            XElement root = ReadContainer(path);
            ReadProperties(root.Element("builtInProperties"), BuiltInProperties);
            ReadProperties(root.Element("customProperties"), CustomProperties);
            foreach (XElement p in root.Elements("customXmlPart"))
            {
                XElement first = null;
                foreach (XElement e in p.Elements()) { first = e; break; }
                XmlParts.Load((string)p.Attribute("id"), (bool)p.Attribute("builtIn"), first == null ? null : first.ToString(SaveOptions.DisableFormatting));
            }
            LoadContent(root.Element("content") ?? new XElement("content"));
            Path = System.IO.Path.GetFullPath(path);
            Changed = false;
        }

        private static XElement WriteProperties(string name, DocumentProperties props)
        {
            XElement e = new XElement(name);
            foreach (DocumentProperty p in props)
            {
                if (p.value == null || p.value as string == string.Empty) continue;
                string text = p.value is DateTime ? ((DateTime)p.value).ToString("o", CultureInfo.InvariantCulture)
                    : Convert.ToString(p.value, CultureInfo.InvariantCulture);
                e.Add(new XElement("property", new XAttribute("name", p.Name), new XAttribute("type", (int)p.Type),
                    new XAttribute("clr", p.value.GetType().FullName), text));
            }
            return e;
        }

        private static void ReadProperties(XElement e, DocumentProperties props)
        {
            if (e == null) return;
            foreach (XElement p in e.Elements("property"))
            {
                Type t = Type.GetType((string)p.Attribute("clr")) ?? typeof(string);
                object value = t == typeof(DateTime) ? (object)DateTime.Parse(p.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : Convert.ChangeType(p.Value, t, CultureInfo.InvariantCulture);
                props.SetValue((string)p.Attribute("name"), value, (MsoDocProperties)(int)p.Attribute("type"));
            }
        }

        /// <summary>Host side: "name = value" lines of the set properties, for printing what changed.</summary>
        public static List<string> Describe(DocumentProperties props)
        {
            List<string> lines = new List<string>();
            foreach (DocumentProperty p in props)
            {
                if (p.value != null) lines.Add(p.Name + " = " + Convert.ToString(p.value, CultureInfo.InvariantCulture));
            }
            return lines;
        }
    }
}

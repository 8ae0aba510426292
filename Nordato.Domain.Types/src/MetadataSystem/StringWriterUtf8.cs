/*
 * A StringWriter over the caller's StringBuilder that reports UTF-8 without a byte-order mark as
 * its Encoding. An XmlWriter built on it therefore declares utf-8 rather than utf-16.
 */
using System.IO;
using System.Text;

namespace Nordato.Domain.Types.MetadataSystem
{
    class StringWriterUtf8 : StringWriter
    {
        public StringWriterUtf8(StringBuilder sb)
            : base(sb)
        {
        }

        public override Encoding Encoding
        {
            get
            {
                return utf8NoStreamPrefix;
            }
        }

        static Encoding utf8NoStreamPrefix = new UTF8Encoding(false);
    }
}

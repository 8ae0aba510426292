/*
 * An audit message type that keeps all the data of AuditLogMessage but changes how it is written
 * out as text and as XML. Its ToString lists only the audit parameters and leaves out the property
 * dump that the base class produces. Serialize writes the object through XmlSerializer as a string
 * with no XML declaration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Nordato.Bus.Messages.Audit;
using Nordato.Common;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Bus.Messages.Audit
{
    /// <summary>
    /// XmlRoot makes serialized instances use the root element AuditLogMessage rather than the
    /// class name.
    /// </summary>
    [Serializable]
    [XmlRoot("AuditLogMessage")]
    public class AuditLogCollectorMessage : AuditLogMessage
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances, and it leaves Id
        /// empty and UtcDate at its default.
        /// </summary>
        public AuditLogCollectorMessage() { }

        /// <summary>
        /// The base constructor rejects a blank sourceApplication and assigns a new Id and the
        /// current UTC time.
        /// </summary>
        public AuditLogCollectorMessage(string sourceApplication, int eventId, LogSeverity severity)
            : base(sourceApplication, eventId, severity) { }

        /// <summary>
        /// The copy keeps the entry's Id, so it compares equal to the original, and it gets its own
        /// list of parameters.
        /// </summary>
        public AuditLogCollectorMessage(AuditLogMessage entry)
            : base(entry) { }

        public override string ToString(string delimiter)
        {
            var sb = new StringBuilder();

            if (AuditParameters != null)
            {
                foreach (var parameter in AuditParameters)
                {
                    // For example, with delimiter "  ", a parameter A = 1 that has a child B = 2
                    // gives "  A = 1  A  B = 2".
                    sb.Append(delimiter + parameter.Name + " = " + parameter.Value);
                    if (parameter.Parameters != null && parameter.Parameters.Count > 0)
                    {
                        sb.Append(delimiter + parameter.Name);
                        foreach (var auditParameter in parameter.Parameters)
                        {
                            sb.Append(delimiter + auditParameter.Name + " = " + auditParameter.Value);
                        }
                    }
                }
            }
            return sb.ToString();
        }

        public override string ToXml()
        {           
            var sb = new StringBuilder();
            return sb.ToString();
        }

        public override string Serialize()
        {
            using (StringWriter textWriter = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = true,
                    NamespaceHandling = NamespaceHandling.Default
                };
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();

                using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
                {
                    // The serializer is built for this subclass, so the XmlRoot name above applies
                    // to the output.
                    XmlSerializer serializer = new XmlSerializer(typeof(AuditLogCollectorMessage));
                    serializer.Serialize(writer, this, namespaces);
                }

                return textWriter.ToString();
            }
        }


    }
}

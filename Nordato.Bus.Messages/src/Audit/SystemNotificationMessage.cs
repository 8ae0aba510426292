/*
 * Defines a bus command that carries a system notification and a helper that pulls common audit
 * values out of an AuditLogMessage. The notification holds a topic, a channel, its source
 * application, the creation time, the sender's IP addresses and a list of named properties. It
 * gets a fresh Id when built from arguments and keeps the source Id when copied, and Equals and
 * GetHashCode use that Id alone. ToString builds on ObjectDumper's reflection dump and then
 * appends the properties. ToXml writes one Event element whose attributes come from the fixed
 * fields and the properties. PepCommonParameters reads each value by name and turns the Recipients
 * and Attachments parameters into XML snippets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Nordato.Domain.Types.Auditing;

namespace Nordato.Bus.Messages.Audit
{
    [Serializable]
    public class SystemNotificationMessage : IBusCommand, IEquatable<SystemNotificationMessage>
    {
        /// <summary>
        /// Backing list for Properties, created on the first read of the getter.
        /// </summary>
        private List<NotificationProperty> properties;

        /// <summary>
        /// Topic and channel are taken as given, even when null, and only the source application
        /// must contain non-whitespace text.
        /// </summary>
        public SystemNotificationMessage(string sourceApplication, string topicName, string channel)
        {
            if (String.IsNullOrWhiteSpace(sourceApplication))
            {
                throw new ArgumentNullException("sourceApplication", "The source application name cannot be null or empty");
            }

            // Each new notification gets its own Guid, and that Guid is the only thing Equals and
            // GetHashCode look at.
            Id = Guid.NewGuid();
            UtcDate = DateTime.UtcNow;
            TopicName = topicName;
            Channel = channel;
            Source = sourceApplication;
        }

        /// <summary>
        /// The message must be non-null. Copying the Id makes the copy equal to the original.
        /// </summary>
        public SystemNotificationMessage(SystemNotificationMessage message)
        {
            Id = message.Id;

            if (message.ComputerIpV4Address != null)
            {
                ComputerIpV4Address = message.ComputerIpV4Address;
            }

            if (message.ComputerIpV6Address != null)
            {
                ComputerIpV6Address = message.ComputerIpV6Address;
            }

            TopicName = message.TopicName;
            Channel = message.Channel;

            if (message.Properties != null)
            {
                // A new list is made, so adding or removing properties on one message leaves the
                // other's list unchanged.
                properties = new List<NotificationProperty>(message.Properties);
            }

            Source = message.Source;
            UtcDate = message.UtcDate;
        }

        /// <summary>
        /// The setter is private, so outside code can set Id only through one of the two
        /// constructors.
        /// </summary>
        public Guid Id { get; private set; }
       
        [EncryptedProperty]
        public string TopicName { get; set; }
       
        [EncryptedProperty]
        public string Channel { get; set; }

        [EncryptedProperty]
        public DateTime UtcDate { get; set; }
      
        [EncryptedProperty]
        public string Source { get; set; }
       
        [EncryptedProperty]
        public string ComputerIpV4Address { get; set; }

        [EncryptedProperty]
        public string ComputerIpV6Address { get; set; }

        /// <summary>
        ///   Gets the message parameters name and value pairs.
        /// </summary>
        /// <value>
        ///   A <see cref="List{T}" /> object containing the event log message parameters
        ///   name and value pairs.
        /// </value>
        public List<NotificationProperty> Properties
        {
            // Creates an empty list on the first read. Assigning null resets it, so the next read
            // creates a new empty list.
            get { return properties ??(properties = new List<NotificationProperty>()); }
            set { properties = value; }
        }

        public bool Equals(SystemNotificationMessage message)
        {
            return AreEqual(this, message);
        }

        public override bool Equals(object targetObject)
        {
            if (targetObject == null)
            {
                return false;
            }
            // An object of another type becomes null through the as cast and so compares unequal.
            return Equals(targetObject as SystemNotificationMessage);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
      
        public override string ToString()
        {
            return ToString("  ");
        }
      
        /// <summary>
        /// The dump starts with the type's full name. The number of characters removed grows by two
        /// delimiter lengths, so the default two-space delimiter removes 81 characters.
        /// </summary>
        public string ToString(string delimiter)
        {
            var sb = new StringBuilder(ObjectDumper.ObjectToString(this, delimiter));
            
            // remove the class name to match previous output
            int charsToRemove = 77 + (delimiter.Length * 2);
            sb = sb.Remove(0, charsToRemove);
            // ObjectDumper shows the Properties list only as "...", so each pair is appended here
            // as the delimiter, the name, " = " and the value.
            if (Properties != null)
            {
                foreach (var property in Properties)
                {
                    sb.Append(delimiter + property.Name + " = " + property.Value);
                }
            }
            return sb.ToString();
        }

         /// <summary>
         /// Gives an empty string when no property matches, but gives the stored Value unchanged,
         /// which may be null, when one does.
         /// </summary>
         public string GetPropertyValueByName(string propertyName)
        {
            var par = FindPropertyByName(propertyName);
            if (par != null)
            {
                return par.Value;
            }
            return string.Empty;
        }

        public NotificationProperty FindPropertyByName(string propertyName)
        {
            // The ordinal comparison is case-sensitive and does not depend on culture. When names
            // repeat, the first property in list order wins.
            return Properties.FirstOrDefault(p => string.CompareOrdinal(propertyName, p.Name) == 0);
        }

        /// <summary>
        ///   Converts the notification log entry to an XML representation.
        /// </summary>
        /// <returns>
        ///   A text string containing the XML formatted notification log entry.
        /// </returns>
        public string ToXml()
        {
            var sb = new StringBuilder();

            var settings = new XmlWriterSettings
           {
               Indent = false,
               NewLineHandling = NewLineHandling.None,
               OmitXmlDeclaration = true
           };

            using (XmlWriter w = XmlWriter.Create(sb, settings))
           {
              
               // Write the XML document start tag and the Event element
               // NOTE: We write out several needed attributes within the Event element tag
               w.WriteStartElement("Event");
               // The format writes a literal Z and does no conversion, so UtcDate must already
               // hold UTC time, as the constructor assigns. Milliseconds always take three digits.
               w.WriteAttributeString("DateTime", UtcDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss.fff'Z'"));
               w.WriteAttributeString("Topic", TopicName);
               w.WriteAttributeString("Channel", Channel);
               w.WriteAttributeString("IPV4", ComputerIpV4Address);
               w.WriteAttributeString("IPV6", ComputerIpV6Address);
               w.WriteAttributeString("Source", Source);

               

               if (Properties != null)
               {
                   NotificationProperty metaDataParam = null;
                   var parameterList = new List<string>();
                   // Each property name becomes an attribute name on Event, so every name must be
                   // a valid XML name.
                   foreach (var parameter in Properties)
                   {
                       // Metadata waits until last because it is written as a child element, and
                       // once a child element starts, Event can take no more attributes. If
                       // several Metadata entries exist, only the last one is kept.
                       if (parameter.Name == "Metadata")
                       {
                           // We need to write this out last
                           metaDataParam = parameter;
                       }
                       else if (!parameterList.Contains(parameter.Name))
                       {
                           // Only the first property with a given name is written, because the
                           // writer would reject a second attribute with the same name.
                           w.WriteAttributeString(parameter.Name, parameter.Value);
                           parameterList.Add(parameter.Name);
                       }
                   }
                   if (metaDataParam != null)
                   {
                       w.WriteStartElement(metaDataParam.Name);
                       // Newlines are stripped and the value is written raw, with no escaping, so
                       // it must already be a well-formed XML fragment.
                       var value = metaDataParam.Value.Replace("\n", string.Empty);
                       w.WriteRaw(value);
                       w.WriteEndElement();
                   }
               }
               w.WriteString(string.Empty);
               w.WriteEndElement(); // Event
               w.Close();
           }
            return sb.ToString();
        }
      
      
      
        /// <summary>
        /// The reference check covers both the same instance and the case where both are null.
        /// Otherwise both must be non-null and share the same Id.
        /// </summary>
        private static bool AreEqual(SystemNotificationMessage lhs, SystemNotificationMessage rhs)
        {
            if (lhs == rhs)
            {
                return true;
            }
            if (lhs == null || rhs == null)
            {
                return false;
            }
            return lhs.Id.Equals(rhs.Id);
        }
      
    }

    public class PepCommonParameters
    {
        /// <summary>
        /// Each lookup gives an empty string when the parameter is missing or its value is null.
        /// </summary>
        public PepCommonParameters(AuditLogMessage entry)
        {
            // Email parameters
            EmailSender = entry.GetParameterValueByName("Sender");
            EmailSubject = entry.GetParameterValueByName("Subject");
            
            // Common Audit Parameters
            ItemId = entry.GetParameterValueByName("ItemID");
            ItemType = entry.GetParameterValueByName("ItemType");
            Configuration = entry.GetParameterValueByName("Configuration");
            ProductVersion = entry.GetParameterValueByName("ProductVersion");
            ProductEdition = entry.GetParameterValueByName("ProductEdition");
            // Recipients and Attachments hold XML built from the named parameter and its children,
            // not a plain value.
            Recipients = GetSubParametersXmlSnippet(entry, "Recipients");
            Attachments = GetSubParametersXmlSnippet(entry, "Attachments");
            // Metadata is copied as the raw string, with its newlines kept, unlike in ToXml.
            Metadata = entry.GetParameterValueByName("Metadata");
            HostProduct = entry.GetParameterValueByName("HostProduct");
            HostProductVersion = entry.GetParameterValueByName("HostProductVersion");            

            // PathEntry metadata
            FileName = entry.GetParameterValueByName("FileName");
            Path = entry.GetParameterValueByName("Path");

            // File Save Audit metadata
            Message = entry.GetParameterValueByName("Message");
        }

        public string Message { get; set; }

        public string EmailSubject { get; private set; }

        public string EmailSender { get; private set; }

        public string ItemType { get; private set; }

        public string ItemId { get; private set; }

        public string Configuration { get; private set; }

        public string ProductVersion { get; set; }

        public string ProductEdition { get; set; }

        public string Recipients { get; private set; }

        public string Attachments { get; private set; }

        public string Metadata { get; private set; }

        public string HostProduct { get; private set; }

        public string HostProductVersion { get; private set; }

        public string FileName { get; private set; }

        public string Path { get; private set; }

        /// <summary>
        /// Returns an empty string when the entry has no parameter with that name. Otherwise it
        /// returns what AuditParameter.ToXml writes, without a declaration or indentation.
        /// </summary>
        private static string GetSubParametersXmlSnippet(AuditLogMessage entry, string parameterName)
        {
            StringBuilder sb = new StringBuilder();

            var settings = new XmlWriterSettings
            {
                Indent = false,
                NewLineHandling = NewLineHandling.None,
                OmitXmlDeclaration = true
            };

            var parameter = entry.GetParameterByName(parameterName);

            if (parameter != null)
            {
                using (XmlWriter w = XmlWriter.Create(sb, settings))
                {
                    parameter.ToXml(w);
                    w.Close();
                }

            }
            return sb.ToString();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Nordato.Common;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Auditing;
using Nordato.Bus.Messages;

namespace Nordato.Bus.Messages.Audit
{
    [Serializable]
    public class AuditLogMessage : IBusCommand, IEquatable<AuditLogMessage>
    {
        private string userId;
        private string machineName;
        private string computerName;
        private string computerIpV4Address;
        private string computerIpV6Address;
        private ComputerInfo computerInfo;
        private List<AuditParameter> parameters; 

        #region Constructors

        protected AuditLogMessage()
        {
        }

        /// <summary>
        ///   Initializes a new instance using the specified values.
        /// </summary>
        public AuditLogMessage(string sourceApplication, int eventId, LogSeverity severity)
        {
            if (string.IsNullOrWhiteSpace(sourceApplication))
            {
                throw new ArgumentNullException("sourceApplication");
            }

            Id = Guid.NewGuid();
            UtcDate = DateTime.UtcNow;
            EventId = eventId;
            Severity = severity;
            Source = sourceApplication;        
        }

        public AuditLogMessage(AuditLogMessage entry)
        {
            Id = entry.Id;
            if (entry.ComputerIpV4Address != null)
            {
                ComputerIpV4Address = entry.ComputerIpV4Address;
            }
            if (entry.ComputerIpV6Address != null)
            {
                ComputerIpV6Address = entry.ComputerIpV6Address;
            }
            if (entry.ComputerName != null)
            {
                ComputerName = entry.ComputerName;
            }
            if (entry.Event != null)
            {
                Event = entry.Event;
            }
            EventId = entry.EventId;
            if (entry.Message != null)
            {
                Message = entry.Message;
            }
            if (entry.AuditParameters != null)
            {
                parameters = new List<AuditParameter>(entry.AuditParameters);
            }
            Severity = entry.Severity;
            Source = entry.Source;
            if (entry.UserId != null)
            {
                UserId = entry.UserId;
            }
            UtcDate = entry.UtcDate;
        }
        #endregion

        /// <summary>
        ///   Gets a value indicating the unique identifier.
        /// </summary>
        public virtual Guid Id { get; set; }

        /// <summary>
        ///   Gets a value indicating the event identifier.
        /// </summary>
        public virtual int EventId { get; set; }     

        /// <summary>
        ///   Gets the number of times this message has been processed.
        /// </summary>
        public int DeferredRetryCount { get; set; }

        /// <summary>
        ///   Gets the identity of the user generating the message.
        /// </summary>
        /// <value>A combination of the <see cref="Environment.UserDomainName">Domain</see> and <see cref="Environment.UserName">User Name</see></value>
        [EncryptedProperty]
        public string UserId
        {
            get { return userId ?? (userId = Environment.UserDomainName + @"\" + Environment.UserName); }
            set { userId = value; }
        }

        /// <summary>
        ///   Gets a value indicating the date and time the message was generated.
        /// </summary>
        public DateTime UtcDate { get; set; }

        /// <summary>
        ///   Gets the severity level of this message.
        /// </summary>
        /// <value>One of the values of the <see cref="LogSeverity">Log Severity</see> enumeration.</value>
        public LogSeverity Severity { get; set; }

        /// <summary>
        ///   Gets the name of the source application that created this message.
        /// </summary>
        [EncryptedProperty]
        public string Source { get; set; }

        /// <summary>
        ///   Gets the name of the event.
        /// </summary>
        [EncryptedProperty]
        public string Event { get; set; }

        /// <summary>
        ///   Gets the formatted message for this audit entry.
        /// </summary>
        [EncryptedProperty]
        public string Message { get; set; }
        
        /// <summary>
        /// Gets the name of the computer generating the message.
        /// </summary>
        /// <value>The Machine Name element of the System.Environment object or
        /// the computer name if it has been explicitly set.</value>
        [EncryptedProperty]
        public string ComputerName
        {
            get
            {
                if (computerName == null)
                {
                    computerName = MachineName;
                }
                return computerName;
            }
            set
            {
                computerName = value;
                if (machineName == null)
                {
                    machineName = value;
                } 
            }
        }

        [EncryptedProperty]
        public string ComputerIpV4Address
        {
            get
            {
                if (computerIpV4Address == null)
                {
                    computerIpV4Address = GetComputerInfo(machineName).ComputerIpV4Address;
                }
                return computerIpV4Address;
            }
            set
            {
                computerIpV4Address = value;
            }
        }

        [EncryptedProperty]
        public string ComputerIpV6Address
        {
            get
            {
                if (computerIpV6Address == null)
                {
                    computerIpV6Address = GetComputerInfo(machineName).ComputerIpV6Address;
                }
                return computerIpV6Address;
            }
            set
            {
                computerIpV6Address = value;
            }
        }

        /// <summary>
        ///   Gets the message parameters name and value pairs.
        /// </summary>
        /// <value>
        ///   A <see cref="List{T}" /> object containing the event log message parameters
        ///   name and value pairs.
        /// </value>
        public List<AuditParameter> AuditParameters
        {
            get
            {
                if (parameters == null)
                {
                    parameters = new List<AuditParameter>();

                }
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }

        #region Private Properties

       
            
        private string MachineName
        {
            get
            {
                if (machineName == null)
                {
                    SetComputerName(Environment.MachineName);
                }
                return machineName;
            }
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Indicates whether or not the current object is equal to another object
        /// </summary>
        /// <param name="entry">The object to compare with</param>
        /// <returns>True if equal</returns>
        public bool Equals(AuditLogMessage entry)
        {
            return AreEqual(this, entry);

        }

         #endregion

        #region Object overrides

        /// <summary>
        /// Indicates whether or not the current object is equal to another object
        /// </summary>
        /// <param name="targetObject">The object to compare with</param>
        /// <returns>True if equal</returns>
        public override bool Equals(object targetObject)
        {
            if (targetObject == null)
            {
                return false;
            }
            return Equals(targetObject as AuditLogMessage);
        }

        /// <summary>
        /// Returns the hash code of the ID of the log entry
        /// </summary>
        /// <returns>Integer form of the ID of the log entry</returns>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Converts the log entry to its text equivalent
        /// </summary>
        /// <returns>Formatted string of the log entry</returns>
        public override string ToString()
        {
            return ToString("  ");
        }

        /// <summary>
        /// Converts the log entry to its text equivalent
        /// </summary>
        /// <returns>Formatted string of the log entry</returns>
        public virtual string ToString(string delimiter)
        {
            var sb = new StringBuilder(ObjectDumper.ObjectToString(this, delimiter));
            // remove the class name to match previous output
            int charsToRemove = 77 + (delimiter.Length * 2);
            sb = sb.Remove(0, charsToRemove);
            if (AuditParameters != null)
            {
                foreach (var parameter in AuditParameters)
                {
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
        #endregion

        public string GetParameterValueByName(string name)
        {
            var parameter = GetParameterByName(name);
            if (parameter != null)
            {
                return parameter.Value ?? string.Empty;
            }
            return string.Empty;
        }

        public AuditParameter GetParameterByName(string name)
        {
            return AuditParameters.FirstOrDefault(p => string.CompareOrdinal(name, p.Name) == 0);
        }

        

        /// <summary>
        ///   Converts the audit log entry to an XML representation.
        /// </summary>
        /// <returns>
        ///   A text string containing the XML formatted audit log entry.
        /// </returns>
        public virtual string ToXml()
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
                w.WriteAttributeString("DateTime", UtcDate.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss.fff'Z'"));
                w.WriteAttributeString("EventId", EventId.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("EventType", AuditLogConstants.GetEventName(EventId));
                w.WriteAttributeString("Level", Severity.ToString());
                w.WriteAttributeString("User", UserId);
                w.WriteAttributeString("Machine", ComputerName);
                w.WriteAttributeString("IPV4", ComputerIpV4Address);
                w.WriteAttributeString("IPV6", ComputerIpV6Address);
                w.WriteAttributeString("Source", Source);

                //This code add in just the additional Power Audit message parameters - ignoring any framework names or values from the parent AuditLogMessage
                if (AuditParameters != null)
                {
                    var powerAuditParameters = AuditParameters.Where(parameter => parameter.Parameters == null);
                    AuditParameter metaDataParam = null;
                    var parameterList = new List<string>();
                    foreach (var parameter in powerAuditParameters)
                    {
                        if (parameter.Name == "Metadata")
                        {
                            // We need to write this out last
                            metaDataParam = parameter;
                        }
                        else if (!parameterList.Contains(parameter.Name))
                        {
                            w.WriteAttributeString(parameter.Name, parameter.Value);
                            parameterList.Add(parameter.Name);
                        }
                    }
                    if (metaDataParam != null)
                    {
                        w.WriteStartElement(metaDataParam.Name);
                        var value = metaDataParam.Value.Replace("\n", string.Empty);
                        w.WriteRaw(value);
                        w.WriteEndElement();
                    }

                    var powerAuditParameterParents = AuditParameters.Where(parameter => parameter.Parameters != null);
                    foreach (var parameter in powerAuditParameterParents)
                    {
                        parameter.ToXml(w);
                    }
                }
                w.WriteString(string.Empty);
                w.WriteEndElement(); // Event
                w.Close();
            }

            return sb.ToString();
        }

        #region private code
        private static bool AreEqual(AuditLogMessage lhs, AuditLogMessage rhs)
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

        private ComputerInfo GetComputerInfo(string computerName)
        {
            if (computerInfo == null || computerInfo.MachineName != computerName)
            {
                computerInfo = CreateComputerInfo(computerName);
            }

            return computerInfo;
        }

        public virtual ComputerInfo CreateComputerInfo(string theComputerName)
        {
            return new ComputerInfo(theComputerName);
        }

        private void SetComputerName(string computerName)
        {
            this.machineName = computerName;
            ComputerInfo info = CreateComputerInfo(computerName);

            ComputerIpV4Address = info.ComputerIpV4Address;
            ComputerIpV6Address = info.ComputerIpV6Address;

        }

        public virtual string Serialize()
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
                    XmlSerializer serializer = new XmlSerializer(typeof(AuditLogMessage));
                    serializer.Serialize(writer, this, namespaces);
                }

                return textWriter.ToString();
            }
        }

        #endregion
    }

    public class AuditLogWebMessage
    {
        public AuditLogWebMessage(){}

        public Guid Id { get; set; }

        public bool Encrypted { get; set; }

        public string AuditMessage { get; set; }
    }
}

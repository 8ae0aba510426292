/*
 * Entity that records a server setup: the server name, the setup date and the services version,
 * keyed by a Guid. It has no navigation properties. The factory sets all four values through the
 * setters, which raise change notifications around each assignment. The string setters reject
 * null.
 */
#pragma warning disable 1591

namespace Nordato.Domain.Client.Entities
{
    using System;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;	
    using EntityObject = System.Data.Objects.DataClasses.EntityObject;
    using System.Xml.Serialization;
    
    /// <summary>
    /// DataContract with IsReference=true preserves object identity when the object is serialized
    /// as a data contract.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="ServerSetup")]
    [DataContract(IsReference = true, Namespace = "http://nordato.com/ent/d/1")]
    public class ServerSetup : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new ServerSetup object.
        /// </summary>
        /// <param name="serverSetupId">Initial value of the ServerSetupId property.</param>
        /// <param name="serverName">Initial value of the ServerName property.</param>
        /// <param name="setupDate">Initial value of the SetupDate property.</param>
        /// <param name="servicesVersion">Initial value of the ServicesVersion property.</param>
        public static ServerSetup CreateServerSetup(global::System.Guid serverSetupId, global::System.String serverName, global::System.DateTime setupDate, global::System.String servicesVersion)
        {
            // Each value passes through its setter, so a null ServerName or ServicesVersion throws
            // here.
            ServerSetup serverSetup = new ServerSetup();
            serverSetup.ServerSetupId = serverSetupId;
            serverSetup.ServerName = serverName;
            serverSetup.SetupDate = setupDate;
            serverSetup.ServicesVersion = servicesVersion;
            return serverSetup;
        }

        #region Primitive Properties

        /// <summary>
        /// Entity key of the setup record.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid ServerSetupId
        {
            get
            {
                return _ServerSetupId;
            }
            set
            {
                // Unchanged keys skip the notifications. The other setters notify on every
                // assignment.
                if (_ServerSetupId != value)
                {
                    ReportPropertyChanging("ServerSetupId");
                    _ServerSetupId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ServerSetupId");
                }
            }
        }
        private global::System.Guid _ServerSetupId;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ServerName
        {
            get
            {
                return _ServerName;
            }
            set
            {
                ReportPropertyChanging("ServerName");
                // The false argument makes null invalid. An empty string passes.
                _ServerName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ServerName");
            }
        }
        private global::System.String _ServerName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime SetupDate
        {
            get
            {
                return _SetupDate;
            }
            set
            {
                ReportPropertyChanging("SetupDate");
                // The DateTime is stored as given. No time-zone or Kind conversion happens here.
                _SetupDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SetupDate");
            }
        }
        private global::System.DateTime _SetupDate;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String ServicesVersion
        {
            get
            {
                return _ServicesVersion;
            }
            set
            {
                ReportPropertyChanging("ServicesVersion");
                // The version is kept as free text and no format is checked. Only null is
                // rejected.
                _ServicesVersion = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ServicesVersion");
            }
        }
        private global::System.String _ServicesVersion;

        #endregion

    }

}

/*
 * Defines the SerializedConfigPart entity, one product's stored configuration for a
 * ConfigContainer: the product as an int, a version, an optional language, a last-serialized
 * timestamp, a required XML form and an optional JSON form. Each scalar setter wraps its write in
 * ReportPropertyChanging and ReportPropertyChanged so Entity Framework's change tracking sees it.
 * The owning container is reached through the RelationshipManager under the
 * FK_SerializedConfigPart_ConfigContainerId association. AutoMapperConfig maps it to
 * Types.Api.SerializedConfigPart with ProductConfiguration left unmapped, and the
 * ClientConfigContainer map ignores SerializedConfigParts, so parts are not carried along with a
 * mapped container.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
using Nordato.Domain.Common;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Client.Entities
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://schemas.example/ent/d/1")]
    [Serializable()]
    [EdmEntityTypeAttribute (NamespaceName="NordatoClientModel", Name="SerializedConfigPart")]
    [DtoTypeMap (typeof (Types.Api.SerializedConfigPart))]
    public class SerializedConfigPart : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new SerializedConfigPart object.
        /// </summary>
        /// <param name="serializedConfigPartId">Initial value of the SerializedConfigPartId property.</param>
        /// <param name="configContainerId">Initial value of the ConfigContainerId property.</param>
        /// <param name="nordatoProduct">Initial value of the NordatoProduct property.</param>
        /// <param name="configurationVersion">Initial value of the ConfigurationVersion property.</param>
        /// <param name="lastSerializedDate">Initial value of the LastSerializedDate property.</param>
        /// <param name="xmlPart">Initial value of the XmlPart property.</param>
        public static SerializedConfigPart CreateSerializedConfigPart (global::System.Guid serializedConfigPartId, global::System.Guid configContainerId, int nordatoProduct, int configurationVersion, global::System.DateTime lastSerializedDate, string xmlPart)
        {
            // The factory takes every non-nullable property; Language and JsonPart, both nullable,
            // start as null and must be set afterwards if needed. A null xmlPart makes the factory
            // throw from the XmlPart setter before it returns.
            SerializedConfigPart serializedConfigPart = new SerializedConfigPart ();
            // Each value goes through its public setter, so even a freshly built object raises a
            // change notification for every property set here.
            serializedConfigPart.SerializedConfigPartId = serializedConfigPartId;
            serializedConfigPart.ConfigContainerId = configContainerId;
            serializedConfigPart.NordatoProduct = nordatoProduct;
            serializedConfigPart.ConfigurationVersion = configurationVersion;
            serializedConfigPart.LastSerializedDate = lastSerializedDate;
            serializedConfigPart.XmlPart = xmlPart;
            return serializedConfigPart;
        }
        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid SerializedConfigPartId
        {
            get
            {
                return _SerializedConfigPartId;
            }
            set
            {
                // The guard skips notifications when the key is unchanged; every other setter in
                // this class reports on each assignment.
                if (_SerializedConfigPartId != value)
                {
                    this.ReportPropertyChanging ("SerializedConfigPartId");
                    _SerializedConfigPartId = StructuralObject.SetValidValue (value);
                    this.ReportPropertyChanged ("SerializedConfigPartId");
                }
            }
        }
        private global::System.Guid _SerializedConfigPartId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid ConfigContainerId
        {
            get
            {
                return _ConfigContainerId;
            }
            set
            {
                // The association used by the navigation properties below is named after this
                // column; this setter reports a change even when the id is the same.
                this.ReportPropertyChanging ("ConfigContainerId");
                _ConfigContainerId = StructuralObject.SetValidValue (value);
                this.ReportPropertyChanged ("ConfigContainerId");
            }
        }
        private global::System.Guid _ConfigContainerId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int NordatoProduct
        {
            get
            {
                return _NordatoProduct;
            }
            set
            {
                this.ReportPropertyChanging ("NordatoProduct");
                // This stores the product enum as an int. DtoTypeFromNordatoProduct maps that
                // value to a configuration type.
                _NordatoProduct = StructuralObject.SetValidValue (value);
                this.ReportPropertyChanged ("NordatoProduct");
            }
        }
        private int _NordatoProduct;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int ConfigurationVersion
        {
            get
            {
                return _ConfigurationVersion;
            }
            set
            {
                // The version is an int with no range check here, so zero or a negative value is
                // stored unchanged.
                this.ReportPropertyChanging ("ConfigurationVersion");
                _ConfigurationVersion = StructuralObject.SetValidValue (value);
                this.ReportPropertyChanged ("ConfigurationVersion");
            }
        }
        private int _ConfigurationVersion;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                // Passing true lets Language be null, matching IsNullable=true on its attribute;
                // an empty string is stored as given.
                this.ReportPropertyChanging ("Language");
                _Language = StructuralObject.SetValidValue (value, true);
                this.ReportPropertyChanged ("Language");
            }
        }
        private string _Language;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime LastSerializedDate
        {
            get
            {
                return _LastSerializedDate;
            }
            set
            {
                this.ReportPropertyChanging ("LastSerializedDate");
                // The DateTime passes through unchanged, so its Kind is whatever the caller set;
                // default(DateTime) is accepted since the type cannot be null.
                _LastSerializedDate = StructuralObject.SetValidValue (value);
                this.ReportPropertyChanged ("LastSerializedDate");
            }
        }
        private global::System.DateTime _LastSerializedDate;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string XmlPart
        {
            get
            {
                return _XmlPart;
            }
            set
            {
                this.ReportPropertyChanging ("XmlPart");
                // Passing false makes SetValidValue throw for null, keeping XmlPart non-null as
                // the attribute declares; an empty string still passes, and XML is required even
                // when JsonPart is set.
                _XmlPart = StructuralObject.SetValidValue (value, false);
                this.ReportPropertyChanged ("XmlPart");
            }
        }
        private string _XmlPart;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string JsonPart
        {
            get
            {
                return _JsonPart;
            }
            set
            {
                this.ReportPropertyChanging ("JsonPart");
                // JsonPart accepts null, so a part may carry only its XML form.
                _JsonPart = StructuralObject.SetValidValue (value, true);
                this.ReportPropertyChanged ("JsonPart");
            }
        }
        private string _JsonPart;

        #endregion
        #region Navigation Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute ("NordatoClientModel", "FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer")]
        public ConfigContainer ConfigContainer
        {
            get
            {
                // Value is null until the container is loaded or assigned. The relationship name
                // and role strings must match the model's association and the ones used in the
                // other accessors here, or the RelationshipManager cannot resolve the reference.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer> ("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer").Value;
            }
            // Assigning a container, or null to remove the link, acts on the same EntityReference,
            // so Entity Framework records a relationship change rather than a scalar one.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer> ("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [Browsable(false)]
        [DataMember()]
        public EntityReference<ConfigContainer> ConfigContainerReference
        {
            // Gives access to the EntityReference itself, with its Load method and EntityKey,
            // rather than just the related container.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer> ("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer");
            }
            set
            {
                // A null assignment is ignored and the current reference stays; a non-null one is
                // installed through InitializeRelatedReference, which lets the DataMember on this
                // property be restored when the entity is deserialized.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ConfigContainer> ("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer", value);
                }
            }
        }

        #endregion
    }
}

/*
 * Defines the SerializedGlobalConfigPart entity, the GlobalConfigContainer counterpart of
 * SerializedConfigPart: per product it keeps a version, an optional language, a last-serialized
 * timestamp, a required XML form and an optional JSON form. Scalar writes pass through
 * StructuralObject.SetValidValue between ReportPropertyChanging and ReportPropertyChanged, which
 * keeps Entity Framework change tracking informed. The owning container is reached through the
 * RelationshipManager under FK_SerializedGlobalConfigPart_GlobalConfigContainerId.
 * AutoMapperConfig maps it to Types.Api.SerializedGlobalConfigPart with ProductConfiguration
 * unset, and the ClientGlobalConfigContainer map ignores SerializedGlobalConfigParts.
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
    [EdmEntityTypeAttribute (NamespaceName="NordatoClientModel", Name="SerializedGlobalConfigPart")]
    [DtoTypeMap (typeof (Types.Api.SerializedGlobalConfigPart))]
    public class SerializedGlobalConfigPart : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new SerializedGlobalConfigPart object.
        /// </summary>
        /// <param name="serializedGlobalConfigPartId">Initial value of the SerializedGlobalConfigPartId property.</param>
        /// <param name="globalConfigContainerId">Initial value of the GlobalConfigContainerId property.</param>
        /// <param name="nordatoProduct">Initial value of the NordatoProduct property.</param>
        /// <param name="configurationVersion">Initial value of the ConfigurationVersion property.</param>
        /// <param name="lastSerializedDate">Initial value of the LastSerializedDate property.</param>
        /// <param name="xmlPart">Initial value of the XmlPart property.</param>
        public static SerializedGlobalConfigPart CreateSerializedGlobalConfigPart (global::System.Guid serializedGlobalConfigPartId, global::System.Guid globalConfigContainerId, int nordatoProduct, int configurationVersion, global::System.DateTime lastSerializedDate, string xmlPart)
        {
            // Only non-nullable values are parameters; Language and JsonPart remain null until
            // assigned. Because the properties are set through their setters, a null xmlPart makes
            // the factory throw before it returns.
            SerializedGlobalConfigPart serializedGlobalConfigPart = new SerializedGlobalConfigPart ();
            serializedGlobalConfigPart.SerializedGlobalConfigPartId = serializedGlobalConfigPartId;
            serializedGlobalConfigPart.GlobalConfigContainerId = globalConfigContainerId;
            serializedGlobalConfigPart.NordatoProduct = nordatoProduct;
            serializedGlobalConfigPart.ConfigurationVersion = configurationVersion;
            // LastSerializedDate is required, but a DateTime cannot be null, so default(DateTime)
            // is stored if the caller passes it.
            serializedGlobalConfigPart.LastSerializedDate = lastSerializedDate;
            serializedGlobalConfigPart.XmlPart = xmlPart;
            return serializedGlobalConfigPart;
        }
        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid SerializedGlobalConfigPartId
        {
            get
            {
                return _SerializedGlobalConfigPartId;
            }
            set
            {
                // Change notifications fire only for a different key; assigning the current key
                // again does nothing.
                if (_SerializedGlobalConfigPartId != value)
                {
                    this.ReportPropertyChanging ("SerializedGlobalConfigPartId");
                    _SerializedGlobalConfigPartId = StructuralObject.SetValidValue (value);
                    this.ReportPropertyChanged ("SerializedGlobalConfigPartId");
                }
            }
        }
        /// <summary>
        /// Backing field for the key, written only by the setter above so each change is reported.
        /// </summary>
        private global::System.Guid _SerializedGlobalConfigPartId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid GlobalConfigContainerId
        {
            get
            {
                return _GlobalConfigContainerId;
            }
            set
            {
                // This setter reports a change even when the id is unchanged, unlike the key
                // setter; the association used below is named after this column.
                this.ReportPropertyChanging ("GlobalConfigContainerId");
                _GlobalConfigContainerId = StructuralObject.SetValidValue (value);
                this.ReportPropertyChanged ("GlobalConfigContainerId");
            }
        }
        private global::System.Guid _GlobalConfigContainerId;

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
                // Any int is stored, including one that names no NordatoProduct; if such a value
                // is passed to DtoTypeFromNordatoProduct, its default branch throws DtoException.
                this.ReportPropertyChanging ("NordatoProduct");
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
                // No range check: zero or a negative version is stored unchanged.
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
                this.ReportPropertyChanging ("Language");
                // Passing true lets Language be null, matching IsNullable=true on its attribute.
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
                // The DateTime passes through unchanged, so its Kind is whatever the caller set.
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
                // With false, SetValidValue throws for null, keeping XmlPart non-null as the
                // attribute declares; an empty string still passes.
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
        [EdmRelationshipNavigationPropertyAttribute ("NordatoClientModel", "FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer")]
        public GlobalConfigContainer GlobalConfigContainer
        {
            get
            {
                // Reads the related container from the reference for this association and role;
                // Value stays null until the container is loaded or assigned. These name strings
                // must match the model's association and the ones in both accessors here.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<GlobalConfigContainer> ("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer").Value;
            }
            // Setting the container, or null to remove the link, acts on the same EntityReference,
            // so Entity Framework records a relationship change rather than a scalar one.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<GlobalConfigContainer> ("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [Browsable(false)]
        [DataMember()]
        public EntityReference<GlobalConfigContainer> GlobalConfigContainerReference
        {
            // Returns the EntityReference object itself, which offers Load and EntityKey rather
            // than just the related entity.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<GlobalConfigContainer> ("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer");
            }
            set
            {
                // A null value is ignored so the existing reference is kept; a non-null reference
                // is installed through InitializeRelatedReference, which lets the DataMember on
                // this property be restored on deserialization.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<GlobalConfigContainer> ("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer", value);
                }
            }
        }

        #endregion
    }
}

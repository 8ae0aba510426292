/*
 * Entity Framework entity for a named group tied to a ConfigContainer. CreateGroup fills the key,
 * the name and the container id through the property setters, and each setter wraps its assignment
 * in change-tracking notifications. The ConfigContainer navigation properties store nothing
 * locally: they read and write the FK_Group_ConfigContainer reference through the relationship
 * manager.
 */
#pragma warning disable 1591

namespace Nordato.Domain.Client.Entities
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;	
    using EntityObject = System.Data.Objects.DataClasses.EntityObject;
    using System.Xml.Serialization;
    
    /// <summary>
    /// IsReference=true makes data contract serialization preserve object identity, so an object
    /// reached from several entities is written once and referenced afterwards.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="Group")]
    [DataContract(IsReference = true, Namespace = "http://nordato.com/ent/d/1")]
    public class Group : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new Group object.
        /// </summary>
        /// <param name="groupId">Initial value of the GroupId property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="configContainerId">Initial value of the ConfigContainerId property.</param>
        public static Group CreateGroup(global::System.Guid groupId, global::System.String name, global::System.Guid configContainerId)
        {
            // Every value passes through a property setter, so each one raises change
            // notifications. A null name makes the Name setter throw.
            Group group = new Group();
            group.GroupId = groupId;
            group.Name = name;
            group.ConfigContainerId = configContainerId;
            return group;
        }

        #region Primitive Properties

        /// <summary>
        /// Entity key of the group.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid GroupId
        {
            get
            {
                return _GroupId;
            }
            set
            {
                // Unchanged values skip the notifications. The non-key setters below notify on
                // every assignment.
                if (_GroupId != value)
                {
                    ReportPropertyChanging("GroupId");
                    _GroupId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GroupId");
                }
            }
        }
        private global::System.Guid _GroupId;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                // The false argument marks the value as non-nullable, so SetValidValue rejects
                // null. An empty string is accepted.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        /// <summary>
        /// Plain Guid column. The setter itself does not update the ConfigContainer navigation
        /// property below.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid ConfigContainerId
        {
            get
            {
                return _ConfigContainerId;
            }
            set
            {
                ReportPropertyChanging("ConfigContainerId");
                _ConfigContainerId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ConfigContainerId");
            }
        }
        private global::System.Guid _ConfigContainerId;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Reads and writes go through the relationship manager. XmlIgnore and SoapIgnore exclude
        /// it from XML and SOAP output, while DataMember keeps it for data contracts.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationProperty("NordatoClientModel", "FK_Group_ConfigContainer", "ConfigContainer")]
        public ConfigContainer ConfigContainer
        {
            get
            {
                // Null when no container is related or none has been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_Group_ConfigContainer", "ConfigContainer").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_Group_ConfigContainer", "ConfigContainer").Value = value;
            }
        }
        [Browsable(false)]
        [DataMember()]
        public EntityReference<ConfigContainer> ConfigContainerReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_Group_ConfigContainer", "ConfigContainer");
            }
            set
            {
                // A null assignment is ignored. A non-null reference is installed through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ConfigContainer>("NordatoClientModel.FK_Group_ConfigContainer", "ConfigContainer", value);
                }
            }
        }

        #endregion

    }

}

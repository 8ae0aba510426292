/*
 * Entity Framework entity for a named user tied to a ConfigContainer and carrying a test-user
 * flag. CreateUser sets the key, the name, the container id and the flag through the property
 * setters, and each setter raises change-tracking notifications around its assignment. The
 * ConfigContainer navigation properties read and write the FK_User_ConfigContainer reference
 * through the relationship manager and keep no field of their own.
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
    /// IsReference=true makes data contract serialization write a shared object once and refer to
    /// it afterwards.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="User")]
    [DataContract(IsReference = true, Namespace = "http://nordato.com/ent/d/1")]
    public class User : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new User object.
        /// </summary>
        /// <param name="userId">Initial value of the UserId property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="configContainerId">Initial value of the ConfigContainerId property.</param>
        /// <param name="isTestUser">Initial value of the IsTestUser property.</param>
        public static User CreateUser(global::System.Guid userId, global::System.String name, global::System.Guid configContainerId, global::System.Boolean isTestUser)
        {
            // Every argument goes through a setter. A null name throws, and the flag and the Guids
            // are always accepted.
            User user = new User();
            user.UserId = userId;
            user.Name = name;
            user.ConfigContainerId = configContainerId;
            user.IsTestUser = isTestUser;
            return user;
        }

        #region Primitive Properties

        /// <summary>
        /// Entity key of the user.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                // Unchanged values skip the notifications. The non-key setters below notify on
                // every assignment.
                if (_UserId != value)
                {
                    ReportPropertyChanging("UserId");
                    _UserId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UserId");
                }
            }
        }
        private global::System.Guid _UserId;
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
                // The false argument forbids null for the name. An empty string is accepted.
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        /// <summary>
        /// Plain Guid column. This setter does not update the ConfigContainer navigation property.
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
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Boolean IsTestUser
        {
            get
            {
                return _IsTestUser;
            }
            set
            {
                // The flag is non-nullable and defaults to false when set through a plain
                // constructor instead of CreateUser.
                ReportPropertyChanging("IsTestUser");
                _IsTestUser = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsTestUser");
            }
        }
        private global::System.Boolean _IsTestUser;

        #endregion

        #region Navigation Properties

        /// <summary>
        /// XmlIgnore and SoapIgnore exclude this property from XML and SOAP output, while
        /// DataMember keeps it for data contracts.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationProperty("NordatoClientModel", "FK_User_ConfigContainer", "ConfigContainer")]
        public ConfigContainer ConfigContainer
        {
            get
            {
                // Null when no container is related or none has been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_User_ConfigContainer", "ConfigContainer").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_User_ConfigContainer", "ConfigContainer").Value = value;
            }
        }
        [Browsable(false)]
        [DataMember()]
        public EntityReference<ConfigContainer> ConfigContainerReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_User_ConfigContainer", "ConfigContainer");
            }
            set
            {
                // A null assignment is ignored. A non-null reference is installed through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ConfigContainer>("NordatoClientModel.FK_User_ConfigContainer", "ConfigContainer", value);
                }
            }
        }

        #endregion

    }

}

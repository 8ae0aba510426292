/*
 * Entity for one named string setting held per user name in the Nordato.ClientLocalModel. It
 * derives from BaseEntityObject rather than DomainClientEntityObject and has no relationships. It
 * has four scalar properties, each setter raising change notifications around the assignment, and
 * a factory sets all four through those setters.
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
    /// The EDM namespace is Nordato.ClientLocalModel, so this type belongs to the
    /// NordatoClientLocal context and not to NordatoClientEntities.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="Nordato.ClientLocalModel", Name="LocalUserSetting")]
    [DataContract(IsReference = true, Namespace = "http://nordato.com/ent/d/1")]
    public class LocalUserSetting : global::Nordato.Domain.Common.BaseEntityObject
    {
        /// <summary>
        /// Create a new LocalUserSetting object.
        /// </summary>
        /// <param name="userSettingId">Initial value of the UserSettingId property.</param>
        /// <param name="userName">Initial value of the UserName property.</param>
        /// <param name="settingName">Initial value of the SettingName property.</param>
        /// <param name="settingValue">Initial value of the SettingValue property.</param>
        public static LocalUserSetting CreateLocalUserSetting(global::System.Guid userSettingId, global::System.String userName, global::System.String settingName, global::System.String settingValue)
        {
            // UserName, SettingName and SettingValue are all non-nullable, so passing null for any
            // of them throws from its setter. Empty strings are accepted.
            LocalUserSetting localUserSetting = new LocalUserSetting();
            localUserSetting.UserSettingId = userSettingId;
            localUserSetting.UserName = userName;
            localUserSetting.SettingName = settingName;
            localUserSetting.SettingValue = settingValue;
            return localUserSetting;
        }

        #region Primitive Properties

        /// <summary>
        /// Entity key of the setting.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid UserSettingId
        {
            get
            {
                return _UserSettingId;
            }
            set
            {
                // Unchanged values skip the notifications. The other setters notify on every
                // assignment.
                if (_UserSettingId != value)
                {
                    ReportPropertyChanging("UserSettingId");
                    _UserSettingId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UserSettingId");
                }
            }
        }
        private global::System.Guid _UserSettingId;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                ReportPropertyChanging("UserName");
                // The false argument forbids null for the user name.
                _UserName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserName");
            }
        }
        private global::System.String _UserName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String SettingName
        {
            get
            {
                return _SettingName;
            }
            set
            {
                ReportPropertyChanging("SettingName");
                // The false argument forbids null. Nothing in this class keeps SettingName unique
                // per user.
                _SettingName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("SettingName");
            }
        }
        private global::System.String _SettingName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String SettingValue
        {
            get
            {
                return _SettingValue;
            }
            set
            {
                ReportPropertyChanging("SettingValue");
                // The value is stored as a non-nullable string. This class does not parse or
                // validate it.
                _SettingValue = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("SettingValue");
            }
        }
        private global::System.String _SettingValue;

        #endregion

    }

}

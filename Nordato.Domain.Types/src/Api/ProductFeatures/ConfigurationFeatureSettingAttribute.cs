/*
 * Describes one feature setting as an attribute: a string id, a setting type, an internal name and
 * a display order. Depending on the constructor it also holds either an enum type or the string id
 * of a feature-list feature. Whichever optional value a constructor does not take stays null.
 */
using System;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class ConfigurationFeatureSettingAttribute : Attribute
    {
        private readonly string _guid;
        private readonly string _internalName;
        private readonly ConfigurationSettingType _configurationSettingType;
        private readonly Type _enumType;
        private readonly int _displayOrder;
        private readonly string _featureListFeatureGuid;

        /// <summary>
        /// Only this overload sets EnumType.
        /// </summary>
        public ConfigurationFeatureSettingAttribute(string guid, ConfigurationSettingType configurationSettingType, string internalName, Type enumType, int displayOrder)
        {
            _guid = guid;
            _internalName = internalName;
            _enumType = enumType;
            _configurationSettingType = configurationSettingType;
            _displayOrder = displayOrder;
        }

        /// <summary>
        /// Neither EnumType nor FeatureListFeatureGuid is set here, so both read as null.
        /// </summary>
        public ConfigurationFeatureSettingAttribute(string guid, ConfigurationSettingType configurationSettingType, string internalName, int displayOrder)
        {
            _guid = guid;
            _internalName = internalName;
            _configurationSettingType = configurationSettingType;
            _displayOrder = displayOrder;
        }

        /// <summary>
        /// A literal null as the fourth argument fits both this overload and the Type one, so the
        /// call does not compile; pass a typed value.
        /// </summary>
        public ConfigurationFeatureSettingAttribute(string guid, ConfigurationSettingType configurationSettingType, string internalName, string featureListFeatureGuid, int displayOrder)
        {
            _guid = guid;
            _internalName = internalName;
            _featureListFeatureGuid = featureListFeatureGuid;
            _configurationSettingType = configurationSettingType;
            _displayOrder = displayOrder;
        }

        public Type EnumType
        {
            get { return _enumType; }
        }

        public ConfigurationSettingType ConfigurationSettingType
        {
            get { return _configurationSettingType; }
        }

        public string InternalName
        {
            get { return _internalName; }
        }

        public string Guid
        {
            get { return _guid; }
        }

        public Guid Id
        {
            // Parsed on every read; throws FormatException for a malformed id and
            // ArgumentNullException for null.
            get { return new Guid(Guid); }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
        }

        public Guid? FeatureListFeatureGuid
        {
            get
            {
                Guid? guid = null;
                // Null or empty gives null; otherwise the string is parsed, so a malformed one
                // throws here.
                if (!String.IsNullOrEmpty(_featureListFeatureGuid))
                {
                    guid = new Guid(_featureListFeatureGuid);
                }
                return guid;
            }
        }
    }
}

/*
 * Declares feature metadata as a class attribute: a string id, names, a feature group type, a
 * display order and flags. The constructor fixes every value. Id and ParentFeatureDefinitionId
 * parse their strings into Guid on each read, so a malformed string fails only when those
 * properties are used.
 */
using System;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class ConfigurationFeatureAttribute : Attribute
    {
        private readonly string _guid;
        private readonly string _internalName;
        private readonly string _title;
        private readonly Type _featureGroupType;
        private readonly int _displayOrder;
        private readonly bool _configurable;
        private readonly string _parentFeatureDefinitionId;
        private readonly bool _isAlwaysOn;

        /// <summary>
        /// configurable defaults to true and isAlwaysOn to false; a null or empty
        /// parentFeatureDefinitionId means no parent.
        /// </summary>
        public ConfigurationFeatureAttribute(string guid, string internalName, string title, Type featureGroupType, int displayOrder, bool configurable = true, string parentFeatureDefinitionId = null, bool isAlwaysOn = false)
        {
            _guid = guid;
            _internalName = internalName;
            _title = title;
            _featureGroupType = featureGroupType;
            _displayOrder = displayOrder;
            _parentFeatureDefinitionId = parentFeatureDefinitionId;
            _configurable = configurable;
            _isAlwaysOn = isAlwaysOn;
        }

        public string Title
        {
            get { return _title; }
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
            // The first Guid here names System.Guid and the second this string property; new Guid
            // throws FormatException on malformed text and ArgumentNullException on null.
            get { return new Guid(Guid); }
        }

        public Type FeatureGroupType
        {
            get { return _featureGroupType; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
        }

        public bool Configurable {
            get { return _configurable; }
        }

        public bool IsAlwaysOn
        {
            get { return _isAlwaysOn; }
        }

        public Guid? ParentFeatureDefinitionId
        {
            get
            {
                Guid? guid = null;
                // Both null and "" give null instead of throwing, unlike Id.
                if (!String.IsNullOrEmpty(_parentFeatureDefinitionId))
                {
                    guid = new Guid(_parentFeatureDefinitionId);
                }
                return guid;
            }
        }
    }
}

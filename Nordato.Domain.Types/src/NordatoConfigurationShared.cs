/*
 * Data contracts for product configuration: containers of sub-configurations, content validation
 * settings with their match patterns, features with typed settings, multilingual texts, products,
 * groups and users. Most types derive from DtoBase and use IsReference, so graphs with back-links
 * such as Feature and FeatureSetting serialize without duplication.
 * FeatureSettingDefinition.NewFeatureSetting is the one piece of logic; it picks a setting
 * subclass from the definition's type. A second namespace holds lighter feature definition
 * summaries.
 */
using Nordato.Domain.Types.Api;
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Api.ProductFeatures;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ServiceModel;

namespace Nordato.Domain.Types
{
    #region Data Contracts

    /// <summary>
    /// Adds a list of sub-configurations to ConfigContainerBase. No constructor creates the list,
    /// so it is null until it is set or deserialized.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class ConfigContainer : ConfigContainerBase
    {
        [DataMember]
        public List<ContainerSubConfig> ContainerSubConfigs { get; set; }
    }

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class ContainerSubConfig : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid ContainerSubConfigId { get; set; }

        [DataMember]
        public Product Product { get; set; }

        [DataMember]
        public ProductConfiguration NordatoConfiguration { get; set; }
    }

    /// <summary>
    /// One pattern inside a content validation setting, with flags for regular expression, Luhn
    /// check and case sensitivity, and a Replacement string. It points back to its
    /// ContentValidationSetting, whose ContentMatches list points forward. IsReference lets the
    /// serializer carry that cycle.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class ContentMatch : DtoBase
    {
        /// <summary>
        /// DataContractSerializer does not run constructors when it deserializes. This empty list
        /// therefore exists only for objects built in code; a received object keeps whatever the
        /// payload held.
        /// </summary>
        public ContentMatch()
        {
            ContentExpressionSelections = new List<ContentExpressionSelection>();
        }

        [PrimaryKeyProperty]
        [DataMember]
        public Guid ContentMatchId { get; set; }

        [DataMember]
        public string MatchPattern { get; set; }

        [DataMember]
        public bool IsRegularExpression { get; set; }

        [DataMember]
        public bool IsLuhnsCheckEnabled { get; set; }

        [DataMember]
        public bool IsCaseSensitive { get; set; }

        [DataMember]
        public string Replacement { get; set; }

        [DataMember]
        public ContentValidationSetting ContentValidationSetting { get; set; }

        [DataMember]
        public List<ContentExpressionSelection> ContentExpressionSelections { get; set; }
    }

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class ContentValidationSetting : DtoBase
    {
        public ContentValidationSetting()
        {
            ContentMatches = new List<ContentMatch>();
        }

        [PrimaryKeyProperty]
        [DataMember]
        public Guid ContentValidationSettingId { get; set; }

        /// <summary>
        /// This has no DataMember, so it is not serialized and a received setting has Guid.Empty
        /// here.
        /// </summary>
        public Guid NordatoConfigurationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// A typed view over MatchType with no storage of its own: the getter casts the int to
        /// ContentMatchMode and the setter stores the enum's int. An int with no matching enum
        /// member still casts without error.
        /// </summary>
        [DataMember]
        public ContentMatchMode MatchMode
        {
            get { return (ContentMatchMode)MatchType; }
            set { MatchType = (int)value; }
        }

        /// <summary>
        /// Both this and MatchMode are data members that write the same int. If a payload carries
        /// different values, the one read last wins. Members are read in alphabetical order by
        /// default, so MatchType wins.
        /// </summary>
        [DataMember]
        public int MatchType { get; set; }

        [DataMember]
        public string ViolationText { get; set; }

        [DataMember]
        public List<ContentMatch> ContentMatches { get; set; }
    }

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class ContentValidationConfiguration
    {
        public List<ContentValidationSetting> Settings { get; set; }
    }

    /// <summary>
    /// A product feature with its settings, its FeatureDefinition and the UseMasterFeature flag.
    /// Each FeatureSetting points back to its Feature, so the graph has cycles that IsReference
    /// lets the serializer carry.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class Feature : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid FeatureId { get; set; }

        [DataMember]
        public bool UseMasterFeature { get; set; }

        [DataMember]
        public List<FeatureSetting> FeatureSettings { get; set; }

        [DataMember]
        public FeatureDefinition FeatureDefinition { get; set; }
    }

    /// <summary>
    /// Describes one setting a feature can have: internal name, value type, edit rules and edit
    /// tags, default value, localized texts and a child feature definition. NewFeatureSetting turns
    /// it into a new setting object of the matching kind.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class FeatureSettingDefinition : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid FeatureSettingDefinitionId { get; set; }

        [DataMember]
        public string InternalName { get; set; }

        [DataMember]
        public string ValueType { get; set; }

        [DataMember]
        public bool UserModifiable { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public ConfigurationSettingType ConfigurationSettingType { get; set; }

        [DataMember]
        public bool HasEditTags { get; set; }

        [DataMember]
        public IList<string> EditTags { get; set; }

        [DataMember]
        public bool EditTagsAreMandatory { get; set; }

        [DataMember]
        public bool EditTagsIncludeTmiFields { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public Multilingual DescriptionMultilingual { get; set; }

        [DataMember]
        public Multilingual DisplayNameMultilingual { get; set; }

        [DataMember]
        public FeatureDefinition ChildFeatureDefinition { get; set; } // could be null

        /// <summary>
        /// Maps ConfigurationSettingType to a new instance of the matching subclass; for example,
        /// Int gives an IntFeatureSetting and FeatureList gives a FeatureListFeatureSetting. The
        /// result is bare: its id, Feature and FeatureSettingDefinition are not set here, so the
        /// caller must link it. Any value not listed, including an int outside the enum, throws
        /// NotImplementedException naming the type and this definition's id.
        /// </summary>
        public FeatureSetting NewFeatureSetting()
        {
            switch (ConfigurationSettingType)
            {
                case ConfigurationSettingType.Bool:
                    return new BoolFeatureSetting();
                case ConfigurationSettingType.Html:
                    return new HtmlTextFeatureSetting();
                case ConfigurationSettingType.Int:
                    return new IntFeatureSetting();
                case ConfigurationSettingType.Enum:
                    return new EnumFeatureSetting();
                case ConfigurationSettingType.Multilingual:
                    return new MultilingualFeatureSetting();
                case ConfigurationSettingType.SchemaView:
                    return new SchemaViewFeatureSetting();
                case ConfigurationSettingType.EnumMulti:
                    return new EnumMultiFeatureSetting();
                case ConfigurationSettingType.Numeric:
                    return new NumericFeatureSetting();
                case ConfigurationSettingType.String:
                    return new StringFeatureSetting();
                case ConfigurationSettingType.Uri:
                    return new UriFeatureSetting();
                case ConfigurationSettingType.Date:
                    return new DateFeatureSetting();
                case ConfigurationSettingType.Time:
                    return new TimeFeatureSetting();
                case ConfigurationSettingType.DateTime:
                    return new DateTimeFeatureSetting();
                case ConfigurationSettingType.FeatureList:
                    return new FeatureListFeatureSetting();

                default:
                    throw new NotImplementedException(string.Format("Unhandled Feature Setting Type {0} for FeatureSettingDefinitionId {1}", ConfigurationSettingType, FeatureSettingDefinitionId));
            }
        }
    }

    /// <summary>
    /// Base type of the settings that NewFeatureSetting returns. This class holds only the key and
    /// the links to its Feature and to its definition.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class FeatureSetting : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid FeatureSettingId { get; set; }

        [DataMember]
        public Feature Feature { get; set; }

        [DataMember]
        public FeatureSettingDefinition FeatureSettingDefinition { get; set; }
    }

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class Group : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// A localized text with an id, a default value and a localized value. EmitDefaultValue = false
    /// keeps an empty id and null strings out of the payload.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class Multilingual : DtoBase
    {
        /// <summary>
        /// Leaves MultilingualId as Guid.Empty. The serializer also creates instances without
        /// running any constructor.
        /// </summary>
        public Multilingual()
        {
        }

        public Multilingual(bool isNew)
            : this()
        {
            // Only use this constructor when you need the behaviour of new'ing up a Guid.
            if (isNew)
            {
                MultilingualId = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Guid.Empty is not written, so a receiver sees no id and also ends up with Guid.Empty.
        /// </summary>
        [PrimaryKeyProperty]
        [DataMember(EmitDefaultValue = false)]
        public Guid MultilingualId { get; set; }

        [DefaultValue(null)]
        [DataMember(EmitDefaultValue = false)]
        public string DefaultValue { get; set; }

        private string localizedValue;

        [DefaultValue(null)]
        [DataMember(EmitDefaultValue = false)]
        public string LocalizedValue
        {
            // The serializer reads through this getter, so the fallback is sent as a real value.
            // With DefaultValue "Hello" and no localized value, the payload holds LocalizedValue
            // "Hello". After deserialization the field is set, so a later change to DefaultValue
            // no longer shows through.
            get { return localizedValue ?? DefaultValue; }
            set { localizedValue = value; }
        }
    }

    /// <summary>
    /// A product with a name, version, global and Pep flags and a parent product id.
    /// ParentProductId is nullable, so null is distinct from Guid.Empty.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class Product : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public NordatoProduct NordatoProduct { get; set; }

        [DataMember]
        public ConfigurationVersion Version { get; set; }

        [DataMember]
        public bool IsGlobal { get; set; }

        [DataMember]
        public bool IsPep { get; set; }

        [DataMember]
        public Guid? ParentProductId { get; set; }
    }

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data", IsReference = true)]
    public class User : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsTestUser { get; set; }

    }
    #endregion
}

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Describes a feature definition in summary form. Enabled and Configurable are left out of
    /// serialization, so on a received object both read false whatever the sender set.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class FeatureDefinitionBase : DtoBase
    {
        [DataMember]
        public Guid FeatureDefinitionId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [IgnoreDataMember]
        public bool Enabled { get; set; }

        [IgnoreDataMember]
        public bool Configurable { get; set; }

        [DataMember]
        public string InternalName { get; set; }

        [DataMember]
        public bool UseSettingValuesFromMasterFeature { get; set; }
    }

    /// <summary>
    /// FeatureId has no DataMember, so under this data contract it is not serialized and arrives as
    /// Guid.Empty.
    /// </summary>
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class FeatureSummary : FeatureDefinitionBase
    {
        public Guid FeatureId { get; set; }
    }
}

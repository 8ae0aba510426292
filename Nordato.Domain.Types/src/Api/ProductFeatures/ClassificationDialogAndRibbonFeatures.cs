/*
 * Declares ten configuration feature types. Each derives from FeatureSummary, exposes its settings
 * as auto-properties and has no logic of its own. Attributes carry all of the meaning. A feature
 * attribute gives an identifier, a key, a display name, a group type and an integer.
 * SupportedProduct entries list the products, and each property has a setting attribute and a
 * defaults attribute. DataContract and DataMember let DataContractSerializer write and read
 * instances under one shared XML namespace. The properties start at CLR defaults (false, null,
 * enum zero), not at the attribute defaults, so those defaults take effect only where the
 * attributes are read.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Groups the classification dialog's text. Only this class and
    /// MetadataSelectionUiUserOptionsFeature list Tcd among their products. Its feature integer is
    /// 10, below the user options' 18 and the no-subject variant's 20 in the same group. Neither
    /// the contract nor its members set explicit names, so the class and property names become the
    /// serialized names. Renaming one means data written under the old name is read back as a
    /// default.
    /// </summary>
    [ConfigurationFeature(
        "3994f8b0-d97f-48eb-a6bb-ca85a9d964a0",
        "MetadataSelectionUi",
        "Classification Dialog",
        typeof(ClassificationDialogFeatureGroup),
        10,
        true)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class MetadataSelectionUiFeature : FeatureSummary
    {
        /// <summary>
        /// A Multilingual setting still maps to a single string property. The default is the token
        /// $res:CompanyName$ rather than literal text, the same token used by MainRibbonName and
        /// OptionsRibbonName. The property does no substitution of its own.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
         "fe53ab7c-7663-44bd-b47a-f051bad7ab30",
         ConfigurationSettingType.Multilingual,
         "DialogTitle", 70
        )]
        [ConfigurationFeatureSettingDefaults(
          "Metadata Selection Dialog Title",
          "Metadata Selection Dialog Title",
          "$res:CompanyName$"
        )]
        public string DialogTitle { get; set; }

        /// <summary>
        /// Integer 90 leaves a gap that DialogTitleNoSubject's 80 fills in the sibling class.
        /// Sorted together on that number, the two classes' settings interleave as 70, 80, 90.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "bdfb54ef-c4e6-4a4a-95e1-baa48be3078b",
        ConfigurationSettingType.Multilingual,
        "DialogPreamble",
        90
        )]
        [ConfigurationFeatureSettingDefaults(
          "Metadata Selection Dialog Preamble",
          "Metadata Selection Dialog Preamble",
          "Please select Classification level(s)"
        )]
        public string DialogPreamble { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting(
        "4f558412-9c05-4b98-ba92-f0652c414043",
        ConfigurationSettingType.Multilingual,
        "ForceSelectionText",
        100
        )]
        [ConfigurationFeatureSettingDefaults(
          "Metadata Force Selection Text",
          "Text used for dropdown control",
           "Select Classification Level"
        )]
        public string ForceSelectionText { get; set; }

        /// <summary>
        /// The leading asterisk in the default is part of the text itself, not a marker added by
        /// this type.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "d7fb1620-8209-49c3-977b-e7f790d5cd9f",
        ConfigurationSettingType.Multilingual,
        "DialogRequiredSelectionWarningText",
        110
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog Required Selection Warning Text ",
          "Text used to indicate required selection",
          "*One or more selections are required"
        )]
        public string DialogRequiredSelectionWarningText { get; set; }

        /// <summary>
        /// The default text contains no placeholder token, unlike the Log Collector tooltip text.
        /// As shipped, it names neither the limit nor the selected count.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "4ee7289f-52ae-4106-9930-46a7c2bff905",
        ConfigurationSettingType.Multilingual,
        "FieldValuesCountExceedsLimitMessage",
        120
        )]
        [ConfigurationFeatureSettingDefaults(
          "Selected Field Values Count Exceeds Limit Message",
          "Text displayed when the number of selected values exceeds the maximum selections count defined for the field.",
          "Too many values selected."
        )]
        public string FieldValuesCountExceedsLimitMessage { get; set; }

        /// <summary>
        /// Cancel is declared before OK but carries 140 against OK's 130, so anything ordering
        /// settings by that integer lists OK first. No DataMember here sets Order, so
        /// DataContractSerializer writes the members alphabetically after base members. That puts
        /// DialogCancelButtonText ahead of DialogOkButtonText.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "dafd9122-7ae1-431d-8463-0c173e1e4e3b",
        ConfigurationSettingType.Multilingual,
        "DialogCancelButtonText",
        140
        )]
        [ConfigurationFeatureSettingDefaults(
          "Metadata Selection Dialog Cancel Button Text",
          "Text displayed on Cancel Button",
	  "Cancel"
        )]
        public string DialogCancelButtonText { get; set; }

        /// <summary>
        /// Renumbering 130 or 140 changes the relative position of the two buttons wherever the
        /// integer orders settings. It does not change their serialized order, which stays
        /// alphabetical.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "4a71062e-3afa-45bb-9848-6e89fff324f1",
        ConfigurationSettingType.Multilingual,
        "DialogOkButtonText",
        130
        )]
        [ConfigurationFeatureSettingDefaults(
          "Metadata Selection Dialog OK Button Text",
          "Text displayed on OK Button",
	  "OK"
        )]
        public string DialogOkButtonText { get; set; }
    }

    /// <summary>
    /// Holds a single setting and is listed only for Tmc and MasterFeature. Products such as
    /// TcoWord carry MetadataSelectionUiFeature but not this one. Its feature integer 20 is the
    /// highest in ClassificationDialogFeatureGroup.
    /// </summary>
    [ConfigurationFeature(
          "b68a6b37-41ed-4c7a-b490-2a159eca5e80",
          "MetadataSelectionUiNoSubject",
          "Classification Dialog No Subject",
          typeof(ClassificationDialogFeatureGroup),
          20,
          true
        )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class MetadataSelectionUiNoSubjectFeature : FeatureSummary
    {
        /// <summary>
        /// Integer 80 falls between DialogTitle's 70 and DialogPreamble's 90 in
        /// MetadataSelectionUiFeature, even though this property lives in a different class. The
        /// default is Untitled.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
       "de9d006d-fc9e-429f-896b-adea812aee92",
       ConfigurationSettingType.Multilingual,
       "DialogTitleNoSubject",
       80
       )]
        [ConfigurationFeatureSettingDefaults(
         "Metadata Selection Dialog Title No Subject",
         "Metadata Selection Dialog Title No Subject",
         "Untitled"
       )]
        public string DialogTitleNoSubject { get; set; }
    }

    /// <summary>
    /// Sits in the same group as the classification dialog with integer 18, between that dialog's
    /// 10 and the no-subject variant's 20. It lists exactly the dialog's products, Tcd included.
    /// </summary>
    [ConfigurationFeature(
      "b26a83a2-bdb4-47fd-a1a2-1d3b57f9843a",
      "MetadataSelectionUiUserOptions",
      "User Options",
      typeof(ClassificationDialogFeatureGroup),
      18,
      true
      )]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class MetadataSelectionUiUserOptionsFeature : FeatureSummary
    {
        /// <summary>
        /// Setting integers run opposite to declaration order: the menu text is 80, the item text
        /// 70 and the flag 60. Wherever the integer orders them, ShowFullDescription comes first.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
       "4db8b277-0f96-4491-9a95-eb08f9268df3",
       ConfigurationSettingType.Multilingual,
       "UserOptionsMenuText",
       80
       )]
        [ConfigurationFeatureSettingDefaults(
         "User Options Menu Text",
         "The text for the User Options menu header",
         "Settings"
       )]
        public string UserOptionsMenuText { get; set; }

        /// <summary>
        /// The item text and the flag below are separate settings with their own identifiers, one
        /// Multilingual and one Bool. Neither property reads the other.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
       "b6029449-5d13-4504-b2cc-51eb24ea705b",
       ConfigurationSettingType.Multilingual,
       "ShowFullDescriptionText",
       70
       )]
        [ConfigurationFeatureSettingDefaults(
         "Show Full Descriptions Text",
         "The text for the Show full descriptions menu item",
         "Show full descriptions"
       )]
        public string ShowFullDescriptionText { get; set; }

        /// <summary>
        /// The Bool default is the string false, which matches the auto-property's initial value.
        /// Here an unset property and the attribute default agree.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "265d038e-94bd-47f7-8072-800ee8a708d0",
        ConfigurationSettingType.Bool,
        "ShowFullDescription",
        60
        )]
        [ConfigurationFeatureSettingDefaults(
          "Show Full Descriptions by Default",
          "The full descriptions are shown if checked, de-select to not show them",
          "false"
        )]
        public bool ShowFullDescription { get; set; }
    }

    /// <summary>
    /// The largest ribbon group. It is numbered 20 in RibbonSettingsFeatureGroupFeatureGroup, ahead
    /// of the view-mode variant's 25, One Click's 30 and Options' 40. Unlike the dialog features,
    /// it does not list Tcd.
    /// </summary>
    [ConfigurationFeature(
   "6ddbe25c-5837-4aec-ac55-52063705e2ba",
   "MainRibbonGroup",
   "Main Ribbon Group",
   typeof(RibbonSettingsFeatureGroupFeatureGroup),
   20,
   true
    )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class MainRibbonGroupFeature : FeatureSummary
    {
        /// <summary>
        /// The attribute default is true, but as a bool auto-property EnableMainRibbon starts
        /// false. An instance built without consulting the defaults attribute reports the group as
        /// disabled. So does one deserialized from data lacking this member, since
        /// DataContractSerializer leaves missing members at their CLR default.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "e0468684-03a5-48ae-a9db-91252301f35a",
        ConfigurationSettingType.Bool,
        "EnableMainRibbon",
        5
        )]
        [ConfigurationFeatureSettingDefaults(
          "Enable Main Ribbon",
          "Enable Main Ribbon",
          "true"
        )]
        public bool EnableMainRibbon { get; set; }

        /// <summary>
        /// Same $res:CompanyName$ token as DialogTitle. The token is stored verbatim in the default
        /// string, and this property performs no replacement.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "1334b452-6b79-46ee-a27a-9062b6ede4cf",
        ConfigurationSettingType.Multilingual,
        "MainRibbonName",
        10
        )]
        [ConfigurationFeatureSettingDefaults(
          "Main Ribbon Name",
          "The name that appears as the main group name",
          "$res:CompanyName$"
        )]
        public string MainRibbonName { get; set; }

        /// <summary>
        /// Another flag whose attribute says true while the auto-property starts false. The Bool
        /// switches take 5, 15 and 18, interleaved with MainRibbonName at 10, and all sit below
        /// ClassificationDisplay's 20.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "2a0b5b8a-2bb5-436f-b896-bc041ca3a811",
        ConfigurationSettingType.Bool,
        "EnableAdvancedButton",
        15
        )]
        [ConfigurationFeatureSettingDefaults(
          "Enable Advanced Button",
          "Enable/disable the Advanced button",
          "true"
        )]
        public bool EnableAdvancedButton { get; set; }

        /// <summary>
        /// The key EnableLogCollectorLink also appears in OneClickRibbonGroupFeature, with a
        /// different identifier and integer (50 there, 18 here). A key name alone does not identify
        /// a setting across features, and the two flags are stored separately.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "ec2c9aaf-be48-427a-8dce-399ec57dc90d",
        ConfigurationSettingType.Bool,
        "EnableLogCollectorLink",
        18
        )]
        [ConfigurationFeatureSettingDefaults(
          "Enable Log Collector",
          "Show the Log Collector menu item in the Main Ribbon Group.",
          "true"
        )]
        public bool EnableLogCollectorLink { get; set; }

        /// <summary>
        /// The default Advanced matches the name in the EnableAdvancedButton label, but nothing in
        /// this type ties the two. Each is its own setting and can change without the other.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "ae7823ab-e6cf-41f4-b03a-5fbf833abdd9",
        ConfigurationSettingType.Multilingual,
        "FlyoutButtonText",
        30
        )]
        [ConfigurationFeatureSettingDefaults(
          "Flyout Button Text",
          "Text used for Flyout Button",
          "Advanced"
        )]
        public string FlyoutButtonText { get; set; }

        /// <summary>
        /// RibbonButtonText is also a key in LogCollectorUiFeature, numbered 10 there and 40 here,
        /// with a different identifier. Any lookup by key also needs the feature.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "25137740-8bd6-4846-9ad0-ae88554ca541",
        ConfigurationSettingType.Multilingual,
        "RibbonButtonText",
        40
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Text",
          "Text used for Select Button",
          "Select"
        )]
        public String RibbonButtonText { get; set; }

        /// <summary>
        /// The tooltip title's default repeats the button text default Select. They are separate
        /// defaults, so editing one leaves the other unchanged.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "c1b22769-2518-43e9-b8e3-e4f626cb73ea",
        ConfigurationSettingType.Multilingual,
        "RibbonTooltipTitle",
        50
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Tooltip Title",
          "Text used for Title in Tooltip",
          "Select"
        )]
        public String RibbonTooltipTitle { get; set; }

        /// <summary>
        /// ClassificationDisplay is declared after this property but numbered 20. By integer it
        /// precedes every text setting from 30 upward.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "c7200515-139b-4241-a4d2-a603011d14da",
        ConfigurationSettingType.Multilingual,
        "RibbonTooltipText",
        60
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Tooltip Text",
          "Text used in Tooltip",
          "Select Classification Level(s)"
        )]
        public String RibbonTooltipText { get; set; }

        /// <summary>
        /// The only Enum-typed setting in the document. Its attribute takes
        /// typeof(ClassificationDisplaySetting) before the integer, an argument list none of the
        /// other settings use. The default is written as the text Labels. The property, as an enum
        /// auto-property, starts at the enum's zero value.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
          "c039dce7-3dc9-40fe-b505-6dc60ccfa007",
          ConfigurationSettingType.Enum,
          "ClassificationDisplay",
          typeof(ClassificationDisplaySetting),
          20
        )]
        [ConfigurationFeatureSettingDefaults(
          "Show Classification In Ribbon",
          "Display Classification as",
          "Labels"
        )]
        public ClassificationDisplaySetting ClassificationDisplay { get; set; }
    }

    /// <summary>
    /// Numbered 40, the highest in RibbonSettingsFeatureGroupFeatureGroup. It carries only an
    /// enable flag and a name, and lists exactly the main group's products.
    /// </summary>
    [ConfigurationFeature(
   "ebd043f1-b66b-4cbc-b051-ef8ebbd6655a",
   "OptionsRibbonGroup",
   "Options Ribbon Group",
   typeof(RibbonSettingsFeatureGroupFeatureGroup),
   40,
   true
    )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class OptionsRibbonGroupFeature : FeatureSummary
    {
        /// <summary>
        /// The attribute default false agrees with the bool auto-property's initial value.
        /// EnableMainRibbon differs here, since its attribute says true.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "eb1ad6d3-af5a-4e64-97c8-0cd95230590d",
        ConfigurationSettingType.Bool,
        "EnableOptionsGroup",
        5
        )]
        [ConfigurationFeatureSettingDefaults(
          "Enable Options Ribbon Group",
          "Enable Options Ribbon Group",
          "false"
        )]
        public bool EnableOptionsGroup { get; set; }

        /// <summary>
        /// The default is the same $res:CompanyName$ token as MainRibbonName. Left at their
        /// defaults, both group names hold identical strings.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "0634c4e1-55b9-46b1-b84e-fad4462db8a1",
        ConfigurationSettingType.Multilingual,
        "OptionsRibbonName",
        10
        )]
        [ConfigurationFeatureSettingDefaults(
          "Options Ribbon Name",
          "The Options Ribbon Group appears when the Portion Marking or Check Policy features are enabled",
          "$res:CompanyName$"
        )]
        public string OptionsRibbonName { get; set; }
    }

    /// <summary>
    /// Listed only for Tmc and MasterFeature, like MetadataSelectionUiNoSubjectFeature. Its integer
    /// 25 sits between the main group's 20 and One Click's 30.
    /// </summary>
    [ConfigurationFeature(
    "c33439cb-955b-4a5d-a88e-bcfebb6c4529",
    "MainRibbonGroupViewMode",
    "Main Ribbon Group View Mode",
    typeof(RibbonSettingsFeatureGroupFeatureGroup),
    25,
    true
     )]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class MainRibbonGroupViewModeFeature : FeatureSummary
    {
        /// <summary>
        /// Setting integers 70, 80 and 90 continue past MainRibbonGroupFeature's highest, 60. The
        /// keys mirror its RibbonButtonText, RibbonTooltipTitle and RibbonTooltipText with a
        /// ViewMode suffix.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "b46628b6-9502-43e3-b4ce-6eec60eef3fa",
        ConfigurationSettingType.Multilingual,
        "RibbonButtonTextViewMode",
        70
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Text in View Mode",
          "Text used for Select Button in View Mode",
          "View..."
        )]
        public String RibbonButtonTextViewMode { get; set; }

        /// <summary>
        /// The title default View Classifications and the text default View Classifications...
        /// differ only by the trailing ellipsis.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "287e7bec-772f-4a53-ab5d-ff1fe752750d",
        ConfigurationSettingType.Multilingual,
        "RibbonTooltipTitleViewMode",
        80
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Tooltip Title in View Mode",
          "Text used for the Tooltip Title in View Mode",
          "View Classifications"
        )]
        public String RibbonTooltipTitleViewMode { get; set; }

        /// <summary>
        /// Each view-mode text is its own setting. Nothing in this type falls back to the main
        /// group's text when one of these is null.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "c4879b8d-a50d-4921-9ba6-e41766ce3671",
        ConfigurationSettingType.Multilingual,
        "RibbonTooltipTextViewMode",
        90
        )]
        [ConfigurationFeatureSettingDefaults(
          "Select Button Tooltip Text in View Mode",
          "Text used in Tooltip in View Mode",
          "View Classifications...")]
        public String RibbonTooltipTextViewMode { get; set; }
    }

    /// <summary>
    /// Declares no settings, so the feature consists entirely of its attributes: group
    /// OneClickFeatureGroupFeatureGroup, integer 10 and a LicensedFeature entry. The
    /// licensed-product array names four products but not MasterFeature, which the SupportedProduct
    /// list does include.
    /// </summary>
    [ConfigurationFeature(
        "b3fbf22a-93d2-454f-ad5c-0b8ad1c8361c",
        "OneClick",
        "One Click",
        typeof(OneClickFeatureGroupFeatureGroup),
        10,
        true
        )]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [Licensing.LicensedFeature(
        new[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tmc },
        "eca52a5e-dcfc-4f18-8c7d-0e1efd2dbf7c"
        )]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class OneClickFeature : FeatureSummary { }

    /// <summary>
    /// Repeats OneClickFeature's licensed-product array and licensing identifier exactly, so both
    /// features point at the same license entry. Editing one attribute without the other makes them
    /// diverge.
    /// </summary>
    [ConfigurationFeature(
        "fc98b578-9ad1-4811-84bf-2553273a3fb6",
        "OneClickRibbonGroup",
        "One Click Ribbon Group",
        typeof(RibbonSettingsFeatureGroupFeatureGroup),
        30,
        true
        )]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [Licensing.LicensedFeature(
        new[] { NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord, NordatoProduct.Tmc },
        "eca52a5e-dcfc-4f18-8c7d-0e1efd2dbf7c")]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class OneClickRibbonGroupFeature : FeatureSummary
    {
        // The key is the bare IsEnabled rather than a prefixed name such as EnableOptionsGroup, so
        // only the identifier and the feature tell it apart. Its default false agrees with the
        // auto-property's initial value.
        [DataMember]
        [ConfigurationFeatureSetting(
        "07ecb1ff-82a3-4be9-b1f9-83a0cf40f712",
        ConfigurationSettingType.Bool,
        "IsEnabled",
        10
        )]
        [ConfigurationFeatureSettingDefaults(
        "Enable One Click",
        "Enable One Click Classification, to define the one click buttons please update the one click settings",
        "false"
        )]
        public bool IsEnabled { get; set; }

        // The default places $res:CompanyName$ before literal text, so the token appears embedded
        // in a longer string here, not standing alone.
        [DataMember]
        [ConfigurationFeatureSetting(
        "2cc76a9d-7f70-4103-b713-7ad1170612e6",
        ConfigurationSettingType.Multilingual,
        "OneClickRibbonName",
        20
        )]
        [ConfigurationFeatureSettingDefaults(
        "One Click Classification Ribbon Name",
        "The name that appears as the add-in name when the users select ToolBar options in Microsoft Office® 2003 or Customize Ribbon Options in Microsoft Office® 2007/2010",
        "$res:CompanyName$ One Click Classification"
        )]
        public string OneClickRibbonName { get; set; }

        // Defaults split in this class: EnableAdvancedLink is false, while EnableHelpLink and
        // EnableLogCollectorLink are true. Only the false one matches what an unset bool
        // auto-property holds.
        [DataMember]
        [ConfigurationFeatureSetting(
        "ae01db89-0134-4e0b-be45-e2e6f42337a0",
        ConfigurationSettingType.Bool,
        "EnableAdvancedLink",
        30
        )]
        [ConfigurationFeatureSettingDefaults(
        "Enable Advanced Link",
        "Shows the small logo to link to select dialog",
        "false"
        )]
        public bool EnableAdvancedLink { get; set; }

        // Setting integers here run 10 through 50 in declaration order, one step of 10 per
        // setting.
        [DataMember]
        [ConfigurationFeatureSetting(
        "587c5acf-6cf1-4cfd-96e3-822f9318250b",
        ConfigurationSettingType.Bool,
        "EnableHelpLink",
        40
        )]
        [ConfigurationFeatureSettingDefaults(
        "Enable Help Link",
        "Shows the small Circle ? to link to help",
        "true"
        )]
        public bool EnableHelpLink { get; set; }

        // Stored separately from MainRibbonGroupFeature's flag with the same key, so the two
        // values can differ.
        [DataMember]
        [ConfigurationFeatureSetting(
        "8784c153-1733-4bc8-98f6-c047597b0084",
        ConfigurationSettingType.Bool,
        "EnableLogCollectorLink",
        50
        )]
        [ConfigurationFeatureSettingDefaults(
        "Enable Log Collector",
        "Shows the small Circle T to link to Log Collector",
        "true"
        )]
        public bool EnableLogCollectorLink { get; set; }
    }

    /// <summary>
    /// Holds the Log Collector dialog text and its ribbon button text. It lists the same products
    /// as OneClickRibbonGroupFeature but carries no licensing attribute. It is the only class in
    /// the document in LogCollectorSettingsFeatureGroup, with integer 20.
    /// </summary>
    [ConfigurationFeature(
        "818e0bde-655c-4599-be25-2b63235cb7c7",
        "LogCollectorUi",
        "Log Collector UI",
        typeof(LogCollectorSettingsFeatureGroup),
        20,
        true
        )]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class LogCollectorUiFeature : FeatureSummary
    {
        /// <summary>
        /// The ribbon-button settings, declared last, take 10 to 30, and the dialog settings take
        /// 40 upward. By integer the button text comes before the dialog title.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "6e318898-11bf-472a-86f8-08907938b1ff",
        ConfigurationSettingType.Multilingual,
        "DialogTitleText",
        40
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog Title",
          "Text to be displayed in the title of the Log Collector dialog.",
          "NORDATO Log Collector"
        )]
        public string DialogTitleText { get; set; }

        /// <summary>
        /// The header default is plain literal text with no token or placeholder. Any product name
        /// in it stays fixed unless the setting is changed.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "e1f42b1e-287c-422a-aad8-ef69a0cec545",
        ConfigurationSettingType.Multilingual,
        "DialogHeaderText",
        50
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog Header Text",
          "Text to be displayed as the header of the Log Collector dialog.",
          "The NORDATO Log Collector collects important information about user activity (Events) to assist in the troubleshooting process."
        )]
        public string DialogHeaderText { get; set; }

        /// <summary>
        /// The step texts take 60, 70 and 80, so their integers follow the step numbers in their
        /// keys.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "b228615e-87e7-4cf9-aba7-98043cdfc814",
        ConfigurationSettingType.Multilingual,
        "DialogStep1Text",
        60
        )]
        [ConfigurationFeatureSettingDefaults(
          "First Step Text",
          "Text for the first step of the Log Collector dialog.",
          "To begin logging Event data, turn the Log Collector on:"
        )]
        public string DialogStep1Text { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting(
        "bc3a41b4-25fc-4c28-8fdd-6683ebe34925",
        ConfigurationSettingType.Multilingual,
        "DialogStep2Text",
        70
        )]
        [ConfigurationFeatureSettingDefaults(
          "Second Step Text",
          "Text for the second step of the Log Collector dialog.",
          "Replicate the steps that lead to the reported issue."
        )]
        public string DialogStep2Text { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting(
        "be5d5b8d-cd76-4ce2-8669-9bdc7efb20a2",
        ConfigurationSettingType.Multilingual,
        "DialogStep3Text",
        80
        )]
        [ConfigurationFeatureSettingDefaults(
          "Third Step Text",
          "Text for the third step of the Log Collector dialog.",
          "Save the log file and turn the Log Collector off."
        )]
        public string DialogStep3Text { get; set; }

        /// <summary>
        /// The save-as label is 90 and its button 100, adjacent to the default location at 110.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "9d65b67e-442c-4d9d-b20a-cb047bb0c854",
        ConfigurationSettingType.Multilingual,
        "DialogSaveAsLabelText",
        90
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog File Selector Control Label",
          "Text displayed on top of the file selector control of the Log Collector Dialog.",
          "Select the location where you wish to save the zipped log files."
        )]
        public string DialogSaveAsLabelText { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting(
        "b92d5eeb-725d-4ee3-981b-6202e7b24121",
        ConfigurationSettingType.Multilingual,
        "DialogSaveAsButtonText",
        100
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog File Selector Button Caption",
          "Text displayed in the file selector button of the Log Collector Dialog.",
          "Save"
        )]
        public string DialogSaveAsButtonText { get; set; }

        /// <summary>
        /// The only setting in the document typed String. Every other text setting here is
        /// Multilingual.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "ca02afe9-84b2-4400-b760-49e6cfd89955",
        ConfigurationSettingType.String,
        "DialogSaveAsDefaultLocation",
        110
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog File Selector Default Location",
          "Folder to be initially displayed in the file selector field of the Log Collector Dialog.",
          ""
        )]
        public string DialogSaveAsDefaultLocation { get; set; }

        /// <summary>
        /// Declared before the close button but numbered 130 against its 120, so by integer the
        /// footer alert comes last in this class.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "2147b5d3-4e82-414e-8a96-289421ed847a",
        ConfigurationSettingType.Multilingual,
        "DialogFooterAlertMessage",
        130
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog Footer Alert Message",
          "Text used in the Dialog Footer Alert Box.",
          "If you have finished logging, turn the Log Collector off."
        )]
        public string DialogFooterAlertMessage { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting(
        "7c28e7ec-0848-4ca4-9d54-57ec80d2f59b",
        ConfigurationSettingType.Multilingual,
        "DialogCloseButtonText",
        120
        )]
        [ConfigurationFeatureSettingDefaults(
          "Dialog Close Button Text",
          "Text used for Close Button on the Log Collector Dialog.",
          "Close"
        )]
        public string DialogCloseButtonText { get; set; }

        /// <summary>
        /// Same key as MainRibbonGroupFeature.RibbonButtonText, with a different identifier and
        /// integer (10 here, 40 there).
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "afcd039e-af69-4cb4-bcc8-872e8979bff3",
        ConfigurationSettingType.Multilingual,
        "RibbonButtonText",
        10
        )]
        [ConfigurationFeatureSettingDefaults(
        "Log Collector Button Text",
        "Text used for Log Collector ribbon button.",
        "Log Collector"
        )]
        public string RibbonButtonText { get; set; }

        /// <summary>
        /// Here the tooltip title is 30 and the tooltip text 20. The main group reverses this, with
        /// its title at 50 before its text at 60.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "0896285c-9ed8-4277-853b-e415f9d6b2c0",
        ConfigurationSettingType.Multilingual,
        "RibbonButtonTooltipTitle",
        30
        )]
        [ConfigurationFeatureSettingDefaults(
        "Log Collector Button Tooltip Title",
        "Text used for Log Collector ribbon button tooltip title.",
        "Log Collector"
        )]
        public string RibbonButtonTooltipTitle { get; set; }

        /// <summary>
        /// The default holds a {{ProductName}} placeholder, a different syntax from the $res:...$
        /// tokens in other defaults. This type stores it verbatim.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
        "cf3ce8d1-e2b5-44bf-8acd-36d52dc713e8",
        ConfigurationSettingType.Multilingual,
        "RibbonButtonTooltipText",
        20
        )]
        [ConfigurationFeatureSettingDefaults(
        "Log Collector Button Tooltip Text",
        "Text used for Log Collector ribbon button tooltip.",
        "Log Collector for {{ProductName}}"
        )]
        public string RibbonButtonTooltipText { get; set; }
    }

    /// <summary>
    /// Sits in TCOAddInSettingsFeatureGroup and lists the three Tco products and MasterFeature. It
    /// is the only class in the document that omits Tmc.
    /// </summary>
    [ConfigurationFeature(
        "9f261764-63d2-486a-985e-bc2d2c838b17",
        "Policies",
        "Policies",
        typeof(TCOAddInSettingsFeatureGroup),
        20,
        true
        )]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class PoliciesFeature : FeatureSummary
    {
        /// <summary>
        /// The sole Bool setting defaults to false, matching the auto-property's initial value. An
        /// instance whose serialized data lacks this member therefore agrees with the attribute
        /// default.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
             "e3015c58-bf7d-4fc6-86a0-adc13917807a",
             ConfigurationSettingType.Bool,
             "DeleteUnusedBookmarks",
             10)]
        [ConfigurationFeatureSettingDefaults(
           "Delete Unused Bookmarks",
           "Delete unused bookmarks",
           "false")]
        public bool DeleteUnusedBookmarks { get; set; }
    }
}

/*
 * Declares the SharePoint interoperability switches and conflict message for the Office add-ins as
 * a data-contract class in TCOAddInSettingsFeatureGroup, with no LicensedFeature attribute. Two
 * bool settings and one Multilingual string are held as plain auto-properties, and how they
 * interact is left to the code that reads them.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;

    [ConfigurationFeature("95a27a5a-9a9d-4ff0-ba74-8605234187c3", "SharepointInteroperability", "SharePoint Interoperability", typeof(TCOAddInSettingsFeatureGroup), 40, true)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class SharepointInteroperabilityFeature : FeatureSummary
    {
        /// <summary>
        /// Like the other message settings this one is Multilingual, and its key ConflictMessage is
        /// also the serialized member name.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("SharePoint Interoperability Conflict Message", "Message shown to user when metadata conflicts exist.", "Classification labels have been changed in SharePoint since the document was last opened.Please confirm the classification of this document.")]
        [ConfigurationFeatureSetting("dac4588a-f5d0-4b64-a51b-70f49eb9289b", ConfigurationSettingType.Multilingual, "ConflictMessage", 30)]
        [DataMember]
        public string ConflictMessage
        {
            get;
            set;
        }

        /// <summary>
        /// The default text "true" differs from the false that a new bool auto-property starts
        /// with, so an instance built without applying defaults reads as disabled.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Enable SharePoint Interoperability", "Enable/Disable Interoperability with Microsoft SharePoint document server properties in Office 2007/2010 documents.", "true")]
        [ConfigurationFeatureSetting("f123ba4c-9fa8-4279-b78f-597b1a0fe0ab", ConfigurationSettingType.Bool, "IsEnabled", 10)]
        [DataMember]
        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// This class does not tie UseDocumentServerProperties to IsEnabled, so it can be true
        /// while IsEnabled is false.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Use SharePoint Document Server Properties", "Use Document Server Properties as the default selections for user confirmation of classification.", "false")]
        [ConfigurationFeatureSetting("737c2afe-3962-4a0a-a21a-249b6b420451", ConfigurationSettingType.Bool, "UseDocumentServerProperties", 20)]
        [DataMember]
        public bool UseDocumentServerProperties
        {
            get;
            set;
        }
    }
}

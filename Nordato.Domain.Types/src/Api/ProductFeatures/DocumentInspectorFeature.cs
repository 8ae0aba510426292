using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Document Inspector Settings
    /// </summary>
	[ConfigurationFeature("7cc01de2-60fc-4b77-b4c7-f3d3fa2cf31d",
                              "DocumentInspector",
                              "Document Inspector",
                              typeof(CustomTextFeatureGroup),
                              10)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class DocumentInspectorFeature : FeatureSummary
    {
        /// <summary>Text displayed above the Ignore and Remove All buttons
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("757e0418-f71f-4ca2-b854-eb9a05a334d7",
                                  ConfigurationSettingType.Multilingual,
                                  "ApplyToAllResultsText",
                                  80)]
        [ConfigurationFeatureSettingDefaults("Apply to All Results Label","Text to be displayed above Ignore and Remove All buttons", "Apply to all Document Inspector results")]
        public string ApplyToAllResultsText { get; set; }

        /// <summary>Title used for Document Inspector Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("f9c4bfa9-5867-4bc6-ad1e-e031f988ee77",
                                  ConfigurationSettingType.Multilingual,
                                  "DialogTitle",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Document Inspector Dialog Title","Title used for Document Inspector Dialog", "Document Inspector")]
        public string DialogTitle { get; set; }

        /// <summary>Text displayed above the Results panel on Document Inspector Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("717d88c2-b8cf-4736-8654-f600c372c678",
                                  ConfigurationSettingType.Multilingual,
                                  "InspectionResultsText",
                                  70)]
        [ConfigurationFeatureSettingDefaults("Inspection Results Label","Text to be displayed above Results panel", "Review the inspection results")]
        public string InspectionResultsText { get; set; }

        /// <summary>Text displayed on Close button on Document Inspector Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("64ffda37-d0f2-4160-a821-b2721f3cac45",
                                  ConfigurationSettingType.Multilingual,
                                  "InspectorCloseButtonText",
                                  90)]
        [ConfigurationFeatureSettingDefaults("Close Button Text","Text to be displayed on Close button", "&Close")]
        public string InspectorCloseButtonText { get; set; }

        /// <summary>Text displayed on Ignore button on Document Inspector Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("f2411beb-355e-4185-a375-07008fcc75b8",
                                  ConfigurationSettingType.Multilingual,
                                  "InspectorIgnoreButtonText",
                                  100)]
        [ConfigurationFeatureSettingDefaults("Ignore Button Text","Text to be displayed on Ignore button", "&Ignore...")]
        public string InspectorIgnoreButtonText { get; set; }

        /// <summary>Text displayed on Remove All button in the Inspector Panel
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("38c7c153-4367-460d-bf9a-425e3616734e",
                                  ConfigurationSettingType.Multilingual,
                                  "InspectorPanelRemoveAllButtonText",
                                  120)]
        [ConfigurationFeatureSettingDefaults("Inspector Panel Remove All Button Text","Text to be displayed on Remove All button in Inspector Panel", "Remove All")]
        public string InspectorPanelRemoveAllButtonText { get; set; }

        /// <summary>Text to be displayed when warning about automatic removal on every save
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("533f9522-cf0f-4d4b-b3db-5b78063907c9",
                                  ConfigurationSettingType.Multilingual,
                                  "InspectorPrompt",
                                  50)]
        [ConfigurationFeatureSettingDefaults("Automatic Document Inspector Prompt","Text to be displayed on automatic removal on every save warning", "Document Inspectors will perform removal.Automatically perform removal on every save?")]
        public string InspectorPrompt { get; set; }

        /// <summary>Text to be displayed on Document Inspector Dialog, to show information to the user, when document inspection is performed
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("2dc1f2b7-d837-4247-8830-a083a2cddab6",
                                  ConfigurationSettingType.Multilingual,
                                  "Message",
                                  30)]
        [ConfigurationFeatureSettingDefaults("Document Inspector Message","Text to be displayed upon document inspection", "Document information may exist in the document.")]
        public string Message { get; set; }

        /// <summary>Name of Document Inspector
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("045e8ffe-d657-4cc0-810c-693629ab0273",
                                  ConfigurationSettingType.Multilingual,
                                  "Name",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Document Inspector Name","Name of Document Inspector", "Document Information")]
        public string Name { get; set; }

        /// <summary>Text to be displayed when the user clicks the Ignore button
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("d5a2f3df-dbc7-45e9-b111-36443c346964",
                                  ConfigurationSettingType.Multilingual,
                                  "OnIgnoreMessage",
                                  60)]
        [ConfigurationFeatureSettingDefaults("On Ignore Warning Message","Text to be displayed when user clicks Ignore button", "Stop running Document Inspectors while this document is open?")]
        public string OnIgnoreMessage { get; set; }

        /// <summary>Text to be displayed on Document Inspector Dialog, to show information to the user that the information was removed
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("fe9d842b-d507-49f2-b1c7-2f6317c4c0aa",
                                  ConfigurationSettingType.Multilingual,
                                  "RemovalMessage",
                                  40)]
        [ConfigurationFeatureSettingDefaults("Document Inspector Removal Message","Text to be displayed upon information removal", "Document information removed.")]
        public string RemovalMessage { get; set; }

        /// <summary>Text displayed on Remove button on Document Inspector Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("4cda8b4b-8b2e-4ff9-ad01-f6479811baa1",
                                  ConfigurationSettingType.Multilingual,
                                  "RemoveButtonText",
                                  110)]
        [ConfigurationFeatureSettingDefaults("Remove Button Text","Text to be displayed on Remove button", "&Remove...")]
        public string RemoveButtonText { get; set; }
    }
}

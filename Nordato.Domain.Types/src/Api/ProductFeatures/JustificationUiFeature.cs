using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>UI settings for Justification Dialog
    /// </summary>
    [ConfigurationFeature("86294e52-0844-456f-b6bc-f8dbf57eb8d2",
                              "JustificationUi",
                              "Justification UI",
                              typeof(ClassificationDialogFeatureGroup),
                              30)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [LicensedFeature(new[] { NordatoProduct.Tmc, NordatoProduct.TcoExcel, NordatoProduct.TcoWord, NordatoProduct.TcoPowerpoint, NordatoProduct.Tcd }, "b0496a12-f83f-480d-a45b-57eaa79765bd")]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class JustificationUiFeature : FeatureSummary
    {
        /// <summary>List of dropdown entries, separated by semi-colons
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("8f70f9fa-b98c-4ced-bd1f-0901db53e0c7",
                                  ConfigurationSettingType.Multilingual,
                                  "AlertDropdownSelections",
                                  60)]
        [ConfigurationFeatureSettingDefaults("Action Override Justification - Justification Dropdown Selections","List of dropdown entries, separated by semi-colons", "")]
        public string AlertDropdownSelections { get; set; }

        /// <summary>Dropdown selections that require entry of additional details in the text field
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("c73e6057-a158-40f1-b3f6-c98cc73dabd6",
                                  ConfigurationSettingType.Multilingual,
                                  "AlertSelectionsRequiringDetails",
                                  70)]
        [ConfigurationFeatureSettingDefaults("Action Override Justification - Selections that Require Additional Details","Dropdown selections that require entry of additional details in the text field", "")]
        public string AlertSelectionsRequiringDetails { get; set; }

        /// <summary>Descriptive text displayed in Justification Dialog
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("d68f029a-29eb-4c42-8e83-3a7ca814d7be",
                                  ConfigurationSettingType.Multilingual,
                                  "DialogText",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Justification Preamble Text","Descriptive text displayed in Justification Dialog", "Please select a reason and enter a justification if required.")]
        public string DialogText { get; set; }

        /// <summary>Label displayed next to the dropdown
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("0f05885b-905b-4b00-b25d-9795c8ec4127",
                                  ConfigurationSettingType.Multilingual,
                                  "DropdownLabel",
                                  30)]
        [ConfigurationFeatureSettingDefaults("Justification Dropdown Label","Label displayed next to the dropdown", "Reason")]
        public string DropdownLabel { get; set; }

        /// <summary>List of dropdown entries, separated by semi-colons
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("5c882ca5-c17a-4daa-b696-2402890b073a",
                                  ConfigurationSettingType.Multilingual,
                                  "SchemaDropdownSelections",
                                  80)]
        [ConfigurationFeatureSettingDefaults("Classification Change Justification - Justification Dropdown Selections","List of dropdown entries, separated by semi-colons", "")]
        public string SchemaDropdownSelections { get; set; }

        /// <summary>Dropdown selections that require entry of additional details in the text field
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("74d0c9cf-1d04-43a6-ad90-446efa181ad0",
                                  ConfigurationSettingType.Multilingual,
                                  "SchemaSelectionsRequiringDetails",
                                  90)]
        [ConfigurationFeatureSettingDefaults("Classification Change Justification - Selections that Require Additional Details","Dropdown selections that require entry of additional details in the text field", "")]
        public string SchemaSelectionsRequiringDetails { get; set; }

        /// <summary>Type of justification selections available. Both Options must be selected if Additional Details are required
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("91628ce9-fff8-4b31-8626-d0b7a84e0f9f",
                                  ConfigurationSettingType.EnumMulti,
                                  "SelectionTypes",
                                  typeof(JustificationUiSelectionTypes),
                                  50)]
        [ConfigurationFeatureSettingDefaults("Type of Justification Selections Available","Type of justification selections available. Both Options must be selected if Additional Details are required", "DropdownList")]
        public IEnumerable<JustificationUiSelectionTypesEntry> SelectionTypes { get; set; }

        /// <summary>Label displayed next to the text entry
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("0272d04f-82d3-4007-af6a-8179beb3a065",
                                  ConfigurationSettingType.Multilingual,
                                  "TextEntryLabel",
                                  40)]
        [ConfigurationFeatureSettingDefaults("Justification Text Entry Label","Label displayed next to the text entry", "Justification")]
        public string TextEntryLabel { get; set; }
    }
}

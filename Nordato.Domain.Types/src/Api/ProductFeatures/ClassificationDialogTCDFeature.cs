/*
 * Holds three multilingual strings for the TCD classification dialog used when metadata is chosen
 * for selected items. They cover a note about conflicting metadata, a line counting the selected
 * items, and a dialog title for multiple selections. Two of the three defaults embed an
 * {{Items.Count}} token.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Listed for Tcd and the master feature, in ClassificationDialogFeatureGroup with number 20.
    /// </summary>
    [ConfigurationFeature("5af3edb8-a167-417c-a960-3d11e0153d39", "ClassificationDialogTCD", "TCD Classification Dialog UI", typeof(ClassificationDialogFeatureGroup),
        20, true)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/data")]
    public class ClassificationDialogTCDFeature : FeatureSummary
    {
        /// <summary>
        /// The default is two literals joined with +. The compiler folds them into one constant, as
        /// attribute arguments require, and the leading space in the second literal keeps the words
        /// apart.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("0277bd53-5ee2-46ef-be2f-c1f587dc4212", ConfigurationSettingType.Multilingual,
            "ConflictedFieldsExplanationText", 10)]
        [ConfigurationFeatureSettingDefaults("Metadata Selection Dialog Conflicted Fields Explanation Text",
            "Text used in the Selected Dialog when conflicts are found within a set of multiple items.",
            "The selected items either have no metadata" + " or different existing metadata values.")]
        public string ConflictedFieldsExplanationText { get; set; }

        /// <summary>
        /// This defaults attribute takes a fourth argument, "Items.Count", which names the token
        /// that the default text "{{Items.Count}} items selected" embeds in double braces.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("8bc30931-1954-4550-92ec-ee90fdd77091", ConfigurationSettingType.Multilingual,
            "NumberOfItemsSelectedText", 10)]
        [ConfigurationFeatureSettingDefaults("Metadata Selection Dialog # Of Items Selected Text",
            "This text string is displayed on the select dialog" +
            " to the end user indicating the number of items selected.  {{Items.Count}} can be used in the display" +
            " string to reference the number of items selected.", "{{Items.Count}} items selected", "Items.Count")]
        public string NumberOfItemsSelectedText { get; set; }

        /// <summary>
        /// Same token pattern: the default is "You have selected {{Items.Count}} items", and
        /// "Items.Count" is passed again. All three settings here share number 10.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("a7a11af3-697c-40f7-80bc-671dac1ad7b2", ConfigurationSettingType.Multilingual,
            "SelectionDialogTitleMultipleItemsSelectedText", 10)]
        [ConfigurationFeatureSettingDefaults("Metadata Selection Dialog Title (multiple items selected)",
            "Text shown in the Select Dialog Title when multiple items have been selected."
            + " Use the {{Items.Count}} tag to indicate the number of selected items.",
            "You have selected {{Items.Count}} items", "Items.Count")]
        public string SelectionDialogTitleMultipleItemsSelectedText { get; set; }
    }
}

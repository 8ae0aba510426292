/*
 * Holds the text settings for the policy-alert dialog as a data-contract class whose values are
 * plain auto-properties. The class attribute ties it to TCOAddInSettingsFeatureGroup and the
 * listed products. Each property's two configuration attributes give its setting identifier,
 * Multilingual type, key and default text, so any behavior lives in whatever code reads these
 * attributes.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;

    [ConfigurationFeature("eac83b6a-37bf-4928-8a1b-2824e932b272", "PoliciesValidationUiTCO", "Policies Validation UI", typeof(TCOAddInSettingsFeatureGroup), 30, true)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class PoliciesValidationUiTCOFeature : FeatureSummary
    {
        /// <summary>
        /// Starts as null on a new instance. The default "Alert(s)" is attribute metadata only, and
        /// nothing in this class applies it to the property.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Alert Column Title", "Text used for Policies Validation Dialog Alert Column Title", "Alert(s)")]
        [ConfigurationFeatureSetting("c18a48c5-a1b6-4f95-bd1e-052258a6e5e4", ConfigurationSettingType.Multilingual, "DialogAlertColumnTitle", 30)]
        [DataMember]
        public string DialogAlertColumnTitle
        {
            get;
            set;
        }

        /// <summary>
        /// DataMember without a Name serializes the value under the property name, so renaming any
        /// of these properties changes the data contract in the namespace above.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Return Button Text", "Text on Return to Document Button", "OK")]
        [ConfigurationFeatureSetting("4923cc9e-0a87-4a86-b81e-71bbf0b9aa30", ConfigurationSettingType.Multilingual, "DialogReturnButtonText", 40)]
        [DataMember]
        public string DialogReturnButtonText
        {
            get;
            set;
        }

        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Summary Text", "Text used for Policies Validation Dialog Summary", "One or more alerts have been raised for this document. For more details, please select an item from the list below.")]
        [ConfigurationFeatureSetting("20bff7b0-a9f5-4ff9-bf1c-52e646e14d8b", ConfigurationSettingType.Multilingual, "DialogSummaryText", 20)]
        [DataMember]
        public string DialogSummaryText
        {
            get;
            set;
        }

        /// <summary>
        /// The default keeps the $res:CompanyName$ token as literal text, and this class does no
        /// substitution on it.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Policies Validation Dialog Title", "Title for Policy Validation Dialog", "$res:CompanyName$ Classification for Policy Alert")]
        [ConfigurationFeatureSetting("07586659-88a0-4fda-8488-2851d5485db4", ConfigurationSettingType.Multilingual, "DialogTitle", 10)]
        [DataMember]
        public string DialogTitle
        {
            get;
            set;
        }
    }
}

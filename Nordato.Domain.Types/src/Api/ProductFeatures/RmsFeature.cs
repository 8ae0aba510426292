/*
 * Declares two Multilingual Rights Management messages, one for changing the applied template and
 * one for a failed protection, as a data-contract class in CustomTextFeatureGroup. It is supported
 * for the three Office add-ins, Tcd and MasterFeature, and carries no LicensedFeature attribute.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System.Runtime.Serialization;

    [ConfigurationFeature("b89cf5f1-0bd7-43a5-b196-5c4caf7e2de8", "Rms", "RMS", typeof(CustomTextFeatureGroup), 15, true)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class RmsFeature : FeatureSummary
    {
        /// <summary>
        /// The default contains {0} and {1} placeholders for the original and new RMS setting. If
        /// the text is used as a composite format string, a lone brace in customized text throws
        /// FormatException, and a dropped placeholder just leaves that value out.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("RMS Change Warning Message", "Message shown to users who attempt to change the RMS template applied and are warned about doing so.", "You are attempting to use different Rights Management settings from what was originally set. Original RMS setting: {0} New RMS setting: {1} Do you wish to continue?")]
        [ConfigurationFeatureSetting("785e6254-17ee-4bf6-9333-db62f142033c", ConfigurationSettingType.Multilingual, "ChangeWarningMessage", 20)]
        [DataMember]
        public string ChangeWarningMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike ChangeWarningMessage, this default has no format placeholders.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("RMS Failure Warning Message", "This item is flagged to use Rights Management, but the protection setting has failed. Please contact your administrator. Continue without protection?", "This item is flagged to use Rights Management, but the protection setting has failed.")]
        [ConfigurationFeatureSetting("989ec2f5-2cbe-4e9c-afe2-3997891d6d32", ConfigurationSettingType.Multilingual, "FailureMessage", 10)]
        [DataMember]
        public string FailureMessage
        {
            get;
            set;
        }
    }
}

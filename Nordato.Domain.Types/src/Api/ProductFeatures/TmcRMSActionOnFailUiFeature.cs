/*
 * Declares the Tmc feature for handling RMS failures. It has an Enum setting that picks the
 * action, typed by TmcAddinSettingsRMSActionOnFail, and a multilingual message shown when RMS
 * fails.
 */
using System;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;


namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("823d5642-829c-44b2-a046-b92837b284c0", "TmcRMSActionOnFailUi", "RMS Action On Fail UI", typeof(TMCAddInSettingsFeatureGroup), 20, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class TmcRMSActionOnFailUiFeature : FeatureSummary
    {
        #region Properties
        /// <summary>
        /// The enum default is the text "Warn", not an enum value, and nothing here checks it
        /// against TmcAddinSettingsRMSActionOnFail.
        /// </summary>
        [DataMember]

        [ConfigurationFeatureSetting("dd577fa9-aed6-483e-b3a5-f409716edd16", ConfigurationSettingType.Enum, "TmcRMSActionOnFail", typeof(TmcAddinSettingsRMSActionOnFail), 10)]
        [ConfigurationFeatureSettingDefaults("RMS On Fail Action", "Select action on RMS fail", "Warn", false)]
        public TmcAddinSettingsRMSActionOnFail TmcRMSActionOnFail { get; set; }


        /// <summary>
        /// This setting's ConfigurationFeatureSetting has no type argument; the Enum setting above
        /// is the only one that passes one.
        /// </summary>
        [DataMember]

       [ConfigurationFeatureSetting("ba4a909a-cedb-4638-9e9a-71a008dcdecc", ConfigurationSettingType.Multilingual, "TmcRMSMessageOnFail", 20)]
        [ConfigurationFeatureSettingDefaults("RMS On Fail Message Text", "Message displayed on RMS fail", "Unable to apply RMS protection. Please contact your administrator.   Send this message without protection?", false)]
        public string TmcRMSMessageOnFail { get; set; }
        #endregion

    

    }
}

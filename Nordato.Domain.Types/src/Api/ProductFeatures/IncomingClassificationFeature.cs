/*
 * Declares one on/off setting, described as allowing classification of incoming messages. It is
 * grouped with the Tmc add-in settings, is numbered 40 in that group and is licensed under Tmc.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;


namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("7718accd-4d66-4a19-9d0f-cae5b1ad22cc", "IncomingClassification", "Incoming Classification", typeof(TMCAddInSettingsFeatureGroup), 40, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [LicensedFeature(NordatoProduct.Tmc, "cf092b49-9514-43cc-b63a-e70120c8f71c")]
    [DataContract(Namespace = MessageNamespaces.V1.Data)]
    public class IncomingClassificationFeature : FeatureSummary
    {
        #region Properties
        /// <summary>
        /// The declared default is the string "false", which agrees with a bool's own default, so
        /// an unassigned property and the attribute give the same value.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("3260d8a7-f123-47eb-9a8c-b134d960a7ee", ConfigurationSettingType.Bool, "IsEnabled", 10)]
        [ConfigurationFeatureSettingDefaults("Is Enabled", "Allow classification of incoming messages", "false", false)]
        public bool IsEnabled { get; set; }

        #endregion

   
    }
}

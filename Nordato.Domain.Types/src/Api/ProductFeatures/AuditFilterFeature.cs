/*
 * Declares the audit filter feature, supported only for AuditLogServiceClient and placed in
 * AuditSettingsFeatureGroup. It has two free-form string settings, Events then Properties,
 * numbered 10 and 20. Unlike the add-in features shown, its ConfigurationFeature attribute passes
 * no isAlwaysOn argument.
 */
#region
#region Using Directives

using System.Runtime.Serialization;

#endregion

#endregion

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("a274ead2-4070-4237-9adf-fb3299f18990", "AuditFilter", "Audit Filter",
        typeof (AuditSettingsFeatureGroup), 10)]
    [SupportedProduct( NordatoProduct.AuditLogServiceClient)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AuditFilterFeature : FeatureSummary
    {
        /// <summary>
        /// Held as one string; nothing in this class splits or checks its format.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("d653070d-8a0c-43b1-92c2-481d0a86467d",
            ConfigurationSettingType.String,
            "Events",
            10
            )]
        [ConfigurationFeatureSettingDefaults("", "", "", false)]
        public string Events { get; set; }

        [DataMember]
        [ConfigurationFeatureSetting("b3dbd0c2-d912-4a4c-8905-6908eb91f4bb",
            ConfigurationSettingType.String,
            "Properties",
            20
            )]
        [ConfigurationFeatureSettingDefaults("", "", "", false)]
        public string Properties { get; set; }

    }
}

using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Event Logging
    /// </summary>
	[ConfigurationFeature("e2c0b152-46ae-4502-815e-9be0c1082ac9",
                              "EventLogging",
                              "Event Logging",
                              typeof(EventLoggingFeatureGroup),
                              20)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class EventLoggingFeature : FeatureSummary
    {
        /// <summary>Log Bcc Recipients
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("9fb29179-958d-455a-88c0-e88a6bdb0563",
                                  ConfigurationSettingType.Bool,
                                  "LogBccRecipients",
                                  20)]
        [ConfigurationFeatureSettingDefaults("Log Bcc Recipients","Logging Bcc recipients", "false")]
        public bool LogBccRecipients { get; set; }
    }
}

/*
 * Declares the event logging settings for the Office add-in products: which level of events goes
 * to the Windows Application Event Log, and whether a save also logs an event.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using Nordato.Domain.Types;

    /// <summary>
    /// EventsLogging is an Enum setting, so its setting attribute takes typeof(EventLogLevel)
    /// before the number, and its default text Error is paired with that enum type.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    [ConfigurationFeature(
        "ed69597b-d4f0-4a9b-97a6-0aa5261aa248", 
        "TcoEventLogging", 
        "Event Logging",
        typeof(EventLoggingFeatureGroup), 
        30, 
        true, 
        null)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    public class TcoEventLoggingFeature : FeatureSummary
    {
        /// <summary>
        /// Using this property we can define the Event log level of windows application level
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
            "965a19bc-9b9d-4802-abeb-e81aeeb0c5c3", 
            ConfigurationSettingType.Enum, 
            "EventsLogging",
            typeof(EventLogLevel),
            10)]
        [ConfigurationFeatureSettingDefaults(
            "Event Logging",
                    "Select logging level for Microsoft Windows Application Event Log",
            "Error")]
        public EventLogLevel EventsLogging { get; set; }

        /// <summary>
        /// Bool setting numbered 20, after EventsLogging at 10. Its default text false matches what
        /// a new instance holds, so logging on save stays off unless configuration turns it on.
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting(
           "96774135-95b8-4099-8b29-3205aed1edfc",
           ConfigurationSettingType.Bool,
           "LogEventOnSave",
           20)]
        [ConfigurationFeatureSettingDefaults(
            "Log Event on Save",
            "Enable/disable logging of an event when a document is saved",
            "false")]
        public bool LogEventOnSave { get; set; }
    }
}

using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>Warning User Interface settings for Nordato Office Add-In Excel
    /// </summary>
	[ConfigurationFeature("989df723-bda1-4e2f-8ad0-d7311de53158",
                              "ExcelWarningUi",
                              "Warning UI",
                              typeof(TCOAddInSettingsFeatureGroup),
                              50)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]

    [DataContract(Namespace = DataContracts.DataNamespace)]
    public class ExcelWarningUiFeature : FeatureSummary
    {
        /// <summary>Warning message displayed to user when select dialog cancelled
        /// </summary>
        [DataMember]
        [ConfigurationFeatureSetting("cf8083c9-4f53-41d6-b05b-746a41ea8722",
                                  ConfigurationSettingType.Multilingual,
                                  "ExcelLosingChangesText",
                                  10)]
        [ConfigurationFeatureSettingDefaults("Excel Losing Changes Text","When closing Excel and cancelling the select dialog, text to display warning user of lost changes", "Cancelling will close the document without saving and all changes will be lost. Do you really want to cancel?")]
        public string ExcelLosingChangesText { get; set; }
    }
}

/*
 * Declares the always-on feature that supplies the title text of the task pane alert for Tmc, the
 * three Tco products and MasterFeature. It is placed first, at 10, in
 * AlertTaskPaneSettingsFeatureGroup.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [ConfigurationFeature("6fa9487d-7f22-4402-9079-08a6f8f7abfa", "AlertTaskPaneUi", "Task Pane Alert UI",
     typeof (AlertTaskPaneSettingsFeatureGroup), 10, isAlwaysOn: true)]
    [SupportedProduct(NordatoProduct.Tmc)]
    [SupportedProduct(NordatoProduct.TcoExcel)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint)]
    [SupportedProduct(NordatoProduct.TcoWord)]
    [SupportedProduct( NordatoProduct.MasterFeature )]
    [LicensedFeature(new[] {NordatoProduct.Tmc, NordatoProduct.TcoExcel, NordatoProduct.TcoPowerpoint, NordatoProduct.TcoWord},
        "a09ecad1-7e8f-4e4c-a5ad-148e929e52f0")]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AlertTaskPaneUiFeature : FeatureSummary
    {
        // The default title embeds a $res:CompanyName$ token inside literal text rather than
        // spelling out a fixed name.
        [DataMember]
        [ConfigurationFeatureSetting("0cbe1a41-5a4b-4ca4-ad4c-effe534f9de6",
            ConfigurationSettingType.Multilingual,
            "AlertTaskPaneTitle",
            10)]
        [ConfigurationFeatureSettingDefaults("Task Pane Alert Title",
            "Text of Task Pane Alert Title",
            "$res:CompanyName$ Notifications",
            false)]
        public string AlertTaskPaneTitle { get; set; }

    }
}

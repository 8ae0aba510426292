/*
 * Declares which schema view an application uses as a data-contract class that is supported for
 * Tmc, Tcd, the three Office add-ins and MasterFeature. The view is stored as a Guid reference,
 * not as the view itself.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    using System;
    using System.Runtime.Serialization;

    [ConfigurationFeature("ba8ace1e-d6a0-4ede-9f74-912ce9114604", "SchemaView", "Views", typeof(SchemaViewFeatureGroup), 10, true)]
    [SupportedProduct(NordatoProduct.Tmc, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoPowerpoint, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoExcel, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.Tcd, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.TcoWord, ConfigurationVersion.V1)]
    [SupportedProduct(NordatoProduct.MasterFeature, ConfigurationVersion.V1)]
    [DataContract(Namespace = "http://classification.example/ent/ws/1/d/data")]
    public class SchemaViewFeature : FeatureSummary
    {
        /// <summary>
        /// The setting type is SchemaView rather than String, and the property holds only a Guid
        /// identifier, so resolving the actual field subset is left to whatever code reads this
        /// value.
        /// </summary>
        [ConfigurationFeatureSettingDefaults("Application View", "Schema views define the subset of fields that are available in this application. Schema views can be can be created and modified by going to the 'Schema Views' page from the navigation options located on the left sidebar.", "")]
        [ConfigurationFeatureSetting("faf58451-6267-41d1-a15c-dbbf748af869", ConfigurationSettingType.SchemaView, "SchemaView", 10)]
        [DataMember]
        public Guid SchemaView
        {
            get;
            set;
        }
    }
}

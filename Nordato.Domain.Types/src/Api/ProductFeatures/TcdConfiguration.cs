/*
 * Feature set for the product marked Tcd: 16 feature objects serialized as DataMembers in
 * alphabetical order. Most of these types also appear in MasterFeatureConfiguration.
 * FileWatcherSettingsFeature, PoliciesValidationUiTCDFeature, TcdAddinMultipleFileUiFeature and
 * TcdAddinSettingsFeature are held only here among the configurations shown.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.Tcd)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class TcdConfiguration : ProductConfiguration
	{
        #region Properties
        [DataMember]
        public AboutUiFeature AboutUiFeature { get; set; }

        [DataMember]
        public ClassificationDialogTCDFeature ClassificationDialogTCDFeature { get; set; }

        [DataMember]
        public FavoritesFeature FavoritesFeature { get; set; }

        [DataMember]
        public FavoritesUiFeature FavoritesUiFeature { get; set; }

        [DataMember]
        public FileWatcherSettingsFeature FileWatcherSettingsFeature { get; set; }

        [DataMember]
        public HelpFeature HelpFeature { get; set; }

        [DataMember]
        public HelpUiFeature HelpUiFeature { get; set; }

        [DataMember]
        public JustificationUiFeature JustificationUiFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiFeature MetadataSelectionUiFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiUserOptionsFeature MetadataSelectionUiUserOptionsFeature { get; set; }

        /// <summary>
        /// The TCD-specific policies validation UI; the master configuration carries the TCO
        /// variant in its place.
        /// </summary>
        [DataMember]
        public PoliciesValidationUiTCDFeature PoliciesValidationUiTCDFeature { get; set; }

        [DataMember]
        public RmsFeature RmsFeature { get; set; }

        [DataMember]
        public SchemaViewFeature SchemaViewFeature { get; set; }

        /// <summary>
        /// The multiple-file UI and the add-in settings are separate features, so either one can be
        /// null while the other is set.
        /// </summary>
        [DataMember]
        public TcdAddinMultipleFileUiFeature TcdAddinMultipleFileUiFeature { get; set; }

        [DataMember]
        public TcdAddinSettingsFeature TcdAddinSettingsFeature { get; set; }

        [DataMember]
        public UserPromptsUiFeature UserPromptsUiFeature { get; set; }
        #endregion
	}
}

/*
 * Gathers the feature objects for the product marked MasterFeature into one data contract of 46
 * feature properties, each serialized by name as a DataMember. It shares many types with
 * TcdConfiguration, such as AboutUiFeature, FavoritesFeature and RmsFeature. Instead of the TCD
 * add-in features it carries TCO ones such as PoliciesValidationUiTCOFeature and
 * TcoAddinSettingsFeature. A feature missing from a payload stays null after deserialization, so
 * code that reads this object has to handle null for each feature.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
	[NordatoProduct(NordatoProduct.MasterFeature)]
	[DataContract(Namespace = MessageNamespaces.V1.Data)]
	public class MasterFeatureConfiguration : ProductConfiguration
	{
        #region Properties
        /// <summary>
        /// Properties are declared alphabetically. With no Order set, DataContractSerializer also
        /// writes them alphabetically, so a new member's position on the wire follows its name, not
        /// where it sits in source. Renaming any property changes its element name, because no
        /// DataMember Name is given.
        /// </summary>
        [DataMember]
        public AboutUiFeature AboutUiFeature { get; set; }

        [DataMember]
        public AddinMetadataHandlersFeature AddinMetadataHandlersFeature { get; set; }

        [DataMember]
        public AgimoMetadataHandlersFeature AgimoMetadataHandlersFeature { get; set; }

        [DataMember]
        public AlertTaskPaneUiFeature AlertTaskPaneUiFeature { get; set; }

        [DataMember]
        public BodyLabelingMetadataHandlerFeature BodyLabelingMetadataHandlerFeature { get; set; }

        [DataMember]
        public CheckPolicyUiFeature CheckPolicyUiFeature { get; set; }

        /// <summary>
        /// ClassificationDialogTCDFeature also appears in TcdConfiguration, so changes to that type
        /// reach both contracts.
        /// </summary>
        [DataMember]
        public ClassificationDialogTCDFeature ClassificationDialogTCDFeature { get; set; }

        [DataMember]
        public CloudServicesBoxUiFeature CloudServicesBoxUiFeature { get; set; }

        [DataMember]
        public CloudServicesDropboxUiFeature CloudServicesDropboxUiFeature { get; set; }

        [DataMember]
        public DocumentInspectorFeature DocumentInspectorFeature { get; set; }

        [DataMember]
        public EventLoggingFeature EventLoggingFeature { get; set; }

        [DataMember]
        public ExcelWarningUiFeature ExcelWarningUiFeature { get; set; }

        [DataMember]
        public FavoritesFeature FavoritesFeature { get; set; }

        [DataMember]
        public FavoritesUiFeature FavoritesUiFeature { get; set; }

        [DataMember]
        public GeneralRibbonSettingsFeature GeneralRibbonSettingsFeature { get; set; }

        [DataMember]
        public HelpFeature HelpFeature { get; set; }

        [DataMember]
        public HelpUiFeature HelpUiFeature { get; set; }

        [DataMember]
        public JustificationUiFeature JustificationUiFeature { get; set; }

        [DataMember]
        public LogCollectorFeature LogCollectorFeature { get; set; }

        [DataMember]
        public LogCollectorUiFeature LogCollectorUiFeature { get; set; }

        [DataMember]
        public MainRibbonGroupFeature MainRibbonGroupFeature { get; set; }

        [DataMember]
        public MainRibbonGroupViewModeFeature MainRibbonGroupViewModeFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiFeature MetadataSelectionUiFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiNoSubjectFeature MetadataSelectionUiNoSubjectFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiUserOptionsFeature MetadataSelectionUiUserOptionsFeature { get; set; }

        /// <summary>
        /// OneClickFeature and OneClickRibbonGroupFeature are separate members; either can be
        /// present or null on its own.
        /// </summary>
        [DataMember]
        public OneClickFeature OneClickFeature { get; set; }

        [DataMember]
        public OneClickRibbonGroupFeature OneClickRibbonGroupFeature { get; set; }

        [DataMember]
        public OptionsRibbonGroupFeature OptionsRibbonGroupFeature { get; set; }

        [DataMember]
        public PoliciesFeature PoliciesFeature { get; set; }

        /// <summary>
        /// The TCO variant of the policies validation UI. TcdConfiguration uses
        /// PoliciesValidationUiTCDFeature instead, and neither configuration holds the
        /// PoliciesValidationUiFeature class.
        /// </summary>
        [DataMember]
        public PoliciesValidationUiTCOFeature PoliciesValidationUiTCOFeature { get; set; }

        [DataMember]
        public PortionMarkingFeature PortionMarkingFeature { get; set; }

        [DataMember]
        public PortionMarkingAddFeature PortionMarkingAddFeature { get; set; }

        [DataMember]
        public PortionMarkingDeleteFeature PortionMarkingDeleteFeature { get; set; }

        [DataMember]
        public PortionMarkingEditFeature PortionMarkingEditFeature { get; set; }

        [DataMember]
        public PortionMarkingPoliciesFeature PortionMarkingPoliciesFeature { get; set; }

        [DataMember]
        public PortionMarkingUiFeature PortionMarkingUiFeature { get; set; }

        [DataMember]
        public RmsFeature RmsFeature { get; set; }

        [DataMember]
        public SchemaViewFeature SchemaViewFeature { get; set; }

        [DataMember]
        public SharepointInteroperabilityFeature SharepointInteroperabilityFeature { get; set; }

        [DataMember]
        public SignedTrustedLabelsFeature SignedTrustedLabelsFeature { get; set; }

        [DataMember]
        public TcoAddinSettingsFeature TcoAddinSettingsFeature { get; set; }

        /// <summary>
        /// TcoEventLoggingFeature sits beside the general EventLoggingFeature; both are serialized,
        /// each under its own name.
        /// </summary>
        [DataMember]
        public TcoEventLoggingFeature TcoEventLoggingFeature { get; set; }

        [DataMember]
        public TrustedLabelsFeature TrustedLabelsFeature { get; set; }

        [DataMember]
        public UserOptionsFeature UserOptionsFeature { get; set; }

        [DataMember]
        public UserOptionsUiFeature UserOptionsUiFeature { get; set; }

        [DataMember]
        public UserPromptsUiFeature UserPromptsUiFeature { get; set; }
        #endregion
	}
}

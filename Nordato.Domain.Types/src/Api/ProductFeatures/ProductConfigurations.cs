/*
 * Defines one serializable configuration class per product, each deriving from
 * ProductConfiguration and tagged with its NordatoProduct value. The feature properties have no
 * initializers or constructor logic, so they keep their defaults until assigned or deserialized.
 * The Excel, PowerPoint and Word classes inherit a shared feature set from an abstract base and
 * add their own. Tmc declares its list directly, and Tmi holds schema and metadata-target
 * collections that are created on first read. DataContractSerializer does not run constructors, so
 * the lazy getters are what keep those collections non-null after deserialization.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    #region Product Configurations

    /// <summary>
    /// Adds no members of its own; only the ProductConfiguration fields are serialized for this
    /// product.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.Tcm)]
    public class TcmConfiguration : ProductConfiguration
    {
        #region Constructors

        /// <summary>
        /// An empty public constructor for building instances in code; the serializer does not call
        /// it when reading.
        /// </summary>
        public TcmConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Also adds only the base fields. The Excel, PowerPoint and Word features live in classes
    /// derived from TcoConfigurationBase, which derives from ProductConfiguration directly, not
    /// from this class.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.Tco)]
    public class TcoConfiguration : ProductConfiguration
    {
        #region Constructors

        public TcoConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Abstract and without a NordatoProduct attribute, so it is never a product on its own; it
    /// gathers the features the Excel, PowerPoint and Word configurations share.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    public abstract class TcoConfigurationBase : ProductConfiguration
    {
        /// <summary>
        /// No DataMember sets an Order, so the serializer writes these inherited members before a
        /// derived class's own, each group in alphabetical name order.
        /// </summary>
        [DataMember]
        public AboutUiFeature AboutUiFeature { get; set; }

        [DataMember]
        public AddinMetadataHandlersFeature AddinMetadataHandlersFeature { get; set; }

        [DataMember]
        public AlertTaskPaneUiFeature AlertTaskPaneUiFeature { get; set; }

        [DataMember]
        public CheckPolicyUiFeature CheckPolicyUiFeature { get; set; }

        /// <summary>
        /// The cloud-services, document-inspector, Policies, Rms, SharePoint, signed-label and
        /// Tco-specific members of this base have no counterpart in TmcConfiguration.
        /// </summary>
        [DataMember]
        public CloudServicesBoxUiFeature CloudServicesBoxUiFeature { get; set; }

        [DataMember]
        public CloudServicesDropboxUiFeature CloudServicesDropboxUiFeature { get; set; }

        [DataMember]
        public DocumentInspectorFeature DocumentInspectorFeature { get; set; }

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
        public MetadataSelectionUiFeature MetadataSelectionUiFeature { get; set; }

        [DataMember]
        public MetadataSelectionUiUserOptionsFeature MetadataSelectionUiUserOptionsFeature { get; set; }

        [DataMember]
        public OneClickFeature OneClickFeature { get; set; }

        [DataMember]
        public OneClickRibbonGroupFeature OneClickRibbonGroupFeature { get; set; }

        [DataMember]
        public OptionsRibbonGroupFeature OptionsRibbonGroupFeature { get; set; }

        [DataMember]
        public PoliciesFeature PoliciesFeature { get; set; }

        /// <summary>
        /// This is the Tco-specific validation feature type; TmcConfiguration uses
        /// PoliciesValidationUiFeature instead.
        /// </summary>
        [DataMember]
        public PoliciesValidationUiTCOFeature PoliciesValidationUiTCOFeature { get; set; }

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

        #region Constructors

        /// <summary>
        /// Protected, so only the derived product classes construct it.
        /// </summary>
        protected TcoConfigurationBase()
        {
        }

        #endregion
    }

    /// <summary>
    /// Adds only the Excel warning feature to the shared base set.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.TcoExcel)]
    public class TcoExcelConfiguration : TcoConfigurationBase
    {
        /// <summary>
        /// Only this class has it; the PowerPoint and Word configurations have no counterpart.
        /// </summary>
        [DataMember]
        public ExcelWarningUiFeature ExcelWarningUiFeature { get; set; }

        #region Constructors

        public TcoExcelConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Adds six portion-marking features. TcoWordConfiguration declares the same six separately, so
    /// a change to one class's set does not carry over to the other.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.TcoPowerpoint)]
    public class TcoPowerPointConfiguration : TcoConfigurationBase
    {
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

        #region Constructors

        public TcoPowerPointConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Declares the same portion-marking properties as the PowerPoint class instead of sharing them
    /// through the base.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.TcoWord)]
    public class TcoWordConfiguration : TcoConfigurationBase
    {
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

        #region Constructors

        public TcoWordConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Derives from ProductConfiguration directly, so it inherits none of TcoConfigurationBase's
    /// properties. The overlapping features are declared again here, and edits to the shared base
    /// do not reach this class.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.Tmc)]
    public class TmcConfiguration : ProductConfiguration
    {
        /// <summary>
        /// As in the Tco base, no Order is set, so these are written alphabetically after the
        /// ProductConfiguration members.
        /// </summary>
        [DataMember]
        public AboutUiFeature AboutUiFeature { get; set; }

        [DataMember]
        public AddinMetadataHandlersFeature AddinMetadataHandlersFeature { get; set; }

        /// <summary>
        /// One of several members found only in this class, along with the attachment,
        /// body-labeling, body-tag, content-review, distribution-list, redaction,
        /// incoming-classification and view-mode features.
        /// </summary>
        [DataMember]
        public AgimoMetadataHandlersFeature AgimoMetadataHandlersFeature { get; set; }

        [DataMember]
        public AlertTaskPaneUiFeature AlertTaskPaneUiFeature { get; set; }

        [DataMember]
        public AttachmentCheckingByFilenameFeature AttachmentCheckingByFilenameFeature { get; set; }

        [DataMember]
        public BodyLabelingMetadataHandlerFeature BodyLabelingMetadataHandlerFeature { get; set; }

        [DataMember]
        public BodyTagActionSettingsFeature BodyTagActionSettingsFeature { get; set; }

        [DataMember]
        public CheckPolicyUiFeature CheckPolicyUiFeature { get; set; }

        [DataMember]
        public ContentReviewFeature ContentReviewFeature { get; set; }

        [DataMember]
        public ContentReviewUiFeature ContentReviewUiFeature { get; set; }

        [DataMember]
        public DistributionListExpansionUiFeature DistributionListExpansionUiFeature { get; set; }

        [DataMember]
        public DiyRedactionFeature DiyRedactionFeature { get; set; }

        [DataMember]
        public DiyRedactionUiFeature DiyRedactionUiFeature { get; set; }

        /// <summary>
        /// This class uses EventLoggingFeature, where the Tco classes use TcoEventLoggingFeature.
        /// </summary>
        [DataMember]
        public EventLoggingFeature EventLoggingFeature { get; set; }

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
        public IncomingClassificationFeature IncomingClassificationFeature { get; set; }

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

        [DataMember]
        public OneClickFeature OneClickFeature { get; set; }

        [DataMember]
        public OneClickRibbonGroupFeature OneClickRibbonGroupFeature { get; set; }

        [DataMember]
        public OptionsRibbonGroupFeature OptionsRibbonGroupFeature { get; set; }

        [DataMember]
        public PoliciesValidationUiFeature PoliciesValidationUiFeature { get; set; }

        /// <summary>
        /// Only the feature, add and UI portion-marking members appear here, unlike the six in the
        /// PowerPoint and Word classes.
        /// </summary>
        [DataMember]
        public PortionMarkingFeature PortionMarkingFeature { get; set; }

        [DataMember]
        public PortionMarkingAddFeature PortionMarkingAddFeature { get; set; }

        [DataMember]
        public PortionMarkingUiFeature PortionMarkingUiFeature { get; set; }

        [DataMember]
        public SchemaViewFeature SchemaViewFeature { get; set; }

        [DataMember]
        public TmcAddinSettingsFeature TmcAddinSettingsFeature { get; set; }

        [DataMember]
        public TmcRMSActionOnFailUiFeature TmcRMSActionOnFailUiFeature { get; set; }

        [DataMember]
        public TrustedLabelsFeature TrustedLabelsFeature { get; set; }

        [DataMember]
        public UserOptionsFeature UserOptionsFeature { get; set; }

        [DataMember]
        public UserOptionsUiFeature UserOptionsUiFeature { get; set; }

        [DataMember]
        public UserPromptsUiFeature UserPromptsUiFeature { get; set; }

        #region Constructors

        public TmcConfiguration()
        {
        }

        #endregion
    }

    /// <summary>
    /// Holds schema and metadata-target collections instead of feature properties.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data")]
    [NordatoProduct(NordatoProduct.Tmi)]
    public class TmiConfiguration : ProductConfiguration
    {
        /// <summary>
        /// These backing fields stay null until a getter runs or a setter assigns them.
        /// </summary>
        private System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Schemas.Schema> schemas;
        private System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Configuration.MetadataTarget> metadataTargets;

        /// <summary>
        /// Serialized through this property; a payload without the member leaves the field null
        /// until the first get.
        /// </summary>
        [DataMember]
        public System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Schemas.Schema> Schemas
        {
            // Creates and stores an empty collection on first read, so the getter never returns
            // null, even after a setter assigned null or deserialization skipped the member.
            get { return schemas ?? (schemas = new System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Schemas.Schema>()); }
            set { schemas = value; }
        }

        /// <summary>
        /// Not a data member, so it is not serialized; it is worked out again from Schemas on every
        /// read.
        /// </summary>
        public Nordato.Domain.Types.MetadataSystem.Schemas.Schema DefaultSchema
        {
            get
            {
                Nordato.Domain.Types.MetadataSystem.Schemas.Schema schema = null;
                // Reading the property fills the field first, so the field used below is never
                // null here.
                if (Schemas != null)
                {
                    // Returns the first schema flagged IsDefault in collection order; with none
                    // flagged, or an empty collection, the result is null. Example: flags [false,
                    // true, true] return the second schema.
                    schema = schemas.FirstOrDefault(n => n.IsDefault);
                }

                return schema;
            }
        }

        [DataMember]
        public System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Configuration.MetadataTarget> MetadataTargets
        {
            // Same lazy pattern as Schemas: an empty collection is created and kept on first read.
            get { return metadataTargets ?? (metadataTargets = new System.Collections.ObjectModel.Collection<Nordato.Domain.Types.MetadataSystem.Configuration.MetadataTarget>()); }
            set { metadataTargets = value; }
        }

        #region Constructors

        /// <summary>
        /// Empty; the getters create the collections, not this constructor.
        /// </summary>
        public TmiConfiguration()
        {
        }

        #endregion
    }
    #endregion Product Configurations
}

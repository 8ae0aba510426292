/*
 * Describes the obsolete Ultra edition: Edition.Ultra, rank 0, the field name "Ultra" as its
 * description, and a broad feature list rebuilt on every read.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class UltraEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            // Returns the registered Edition.Ultra instance; equality with other Edition values is
            // decided by Guid.
            get { return Edition.Ultra; }
        }

        public override string Description
        {
            // Resolves to "Ultra", the name of the Edition field that holds the matching Guid.
            get { return Edition.Name(Edition.Ultra); }
        }

        public override bool IsObsolete
        {
            // Obsolete even though its rank, 0, equals that of MilitaryEdition, which is not
            // obsolete.
            get { return true; }
        }

        public override int Rank
        {
            // Rank 0, shared with MilitaryEdition; EnterpriseEdition and ProfessionalEdition use
            // 1.
            get { return 0; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Contains every EnterpriseEdition entry except GuidedClassificationControlsSeven,
                // which becomes GuidedClassificationControlsUnlimited. It adds
                // AutoClassifyLearning, Favorites, DynamicPropertyCombineMultiSelect,
                // SignedTrustedLabels, NewMessageEvent, CheckPolicyEvent, TaskPaneAlert and
                // PortionMarking. MilitaryEdition has all of these except AutoClassifyLearning,
                // and it adds MetaDataSdk, ApplyAdvancedHeaderFooter, ApplyDocumentMarkings,
                // ApplyHtmlHeaderFooter, ApplyWatermark and FileOperations. For example,
                // Contains(ProductFeature.ApplyWatermark) is false here but true for
                // MilitaryEdition and ProfessionalEdition.
                // Contains(ProductFeature.AutoClassifyLearning) is true here and false for
                // MilitaryEdition, ProfessionalEdition and EnterpriseEdition.
                return new List<ProductFeature>
                       {
                           ProductFeature.AgimoParser,
                            ProductFeature.AttachmentChecking,
                            ProductFeature.AttachmentMetadataChecking,
                            ProductFeature.AuditToNordatoServer,
                            ProductFeature.AuditingToSyslog,
                            ProductFeature.AutoClassify,
                            ProductFeature.AutoClassifyLearning,
                            ProductFeature.AuditingToMcAfee,
                            ProductFeature.BccAuditing,
                            ProductFeature.BodyTaggingMarkings,
                            ProductFeature.ClassificationAlert,
                            ProductFeature.ClassifyInboundEmail,
                            ProductFeature.ClassifyOutlookCalendarItem,
                            ProductFeature.ClassifyOutlookTasks,
                            ProductFeature.ContentReview,
                            ProductFeature.ContentValidation,
                            ProductFeature.ContentValidationRedaction,
                            ProductFeature.CustomXHeader,
                            ProductFeature.CustomizableHelpTooltips,
                            ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
                            ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
                            ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
                            ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
                            ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
                            ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
                            ProductFeature.DynamicFunctionGetTextFromFile,
                            ProductFeature.DynamicLabels,
                            ProductFeature.Favorites,
                            ProductFeature.FlotParser,
                            ProductFeature.GuidedClassificationDateTimeControls,
                            ProductFeature.GuidedClassificationControlsUnlimited,
                            ProductFeature.MetadataPluginAds,
                            ProductFeature.MetadataPluginFCI,
                            ProductFeature.MetadataPluginMcAfee,
                            ProductFeature.MetadataPluginOffice2003,
                            ProductFeature.MetadataPluginOffice2003Properties,
                            ProductFeature.MetadataPluginOpc,
                            ProductFeature.MetadataPluginOpcProperties,
                            ProductFeature.MetadataPluginPdf,
                            ProductFeature.MetadataPluginPdfProperties,
                            ProductFeature.MetadataPluginDigitalGuardianClassification,
                            ProductFeature.MetadataPluginDigitalGuardianUserClassification,
                            ProductFeature.MultimediaEmbeddedMetadataPlugin,
                            ProductFeature.ImagingEmbeddedMetadataPlugin,
                            ProductFeature.MetadataPluginMsg,
                            ProductFeature.MultipleOverlayIcons,
                            ProductFeature.OneClickClassification,
                            ProductFeature.RecipientAlert,
                            ProductFeature.Redaction,
                            ProductFeature.RmsIntegration,
                            ProductFeature.SchemaItemValueChangeBehaviors,
                            ProductFeature.Justification,
                            ProductFeature.SMimeSupport,
                            ProductFeature.SubjectLineMarking,
                            ProductFeature.TmiMetadata,
                            ProductFeature.TrustedDomains,
                            ProductFeature.WarnPrevent,
                            ProductFeature.SetDocumentServerProperties,
                            ProductFeature.DynamicPropertyCombineMultiSelect,
                            ProductFeature.OutlookCategories,
                            ProductFeature.TrustedLabels,
                            ProductFeature.SignedTrustedLabels,
                            ProductFeature.DocumentCustomProperties,
                            ProductFeature.DocumentInspectorAction,
                            ProductFeature.OnPrintEvent,
                            ProductFeature.OnNewDocumentEvent,
                            ProductFeature.SaveAsEvent,
                            ProductFeature.CustomIcons,
                            ProductFeature.NewMessageEvent,
                            ProductFeature.ClassificationChangeEvent,
                            ProductFeature.CheckPolicyEvent,
                            ProductFeature.UserOptInProperty,
                            ProductFeature.TaskPaneAlert,
                            ProductFeature.FipsCompliantEncryption,
                            ProductFeature.PortionMarking,
                            ProductFeature.FieldAppearanceType,
                            ProductFeature.SchemaMapping,
                            ProductFeature.UserProperties
                       };
            }
        }

        #endregion
    }
}

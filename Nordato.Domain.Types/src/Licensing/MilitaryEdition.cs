/*
 * Describes the Military edition by pairing Edition.Military with rank 0, a non-obsolete status
 * and a feature list built anew on each read. The description is the field name "Military", found
 * by Edition.Name.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class MilitaryEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            // Returns the shared registered instance, so both reference and Guid equality hold
            // against Edition.Military.
            get { return Edition.Military; }
        }

        public override string Description
        {
            // Edition.Name returns the name of the Edition field whose Guid matches, which here is
            // "Military".
            get { return Edition.Name(Edition.Military); }
        }

        public override int Rank
        {
            // Shares rank 0 with UltraEdition; ProfessionalEdition, which is also not obsolete,
            // uses 1.
            get { return 0; }
        }
        
        public override bool IsObsolete
        {
            // Not obsolete, unlike BaseEdition, StandardEdition, EnterpriseEdition, UltraEdition
            // and ProtectiveMarkingEdition.
            get { return false; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Holds the same entries as ProfessionalEdition, except that
                // GuidedClassificationControlsUnlimited replaces
                // GuidedClassificationControlsFifteen and PortionMarking and SignedTrustedLabels
                // are added. Compared with UltraEdition, it adds MetaDataSdk,
                // ApplyAdvancedHeaderFooter, ApplyDocumentMarkings, ApplyHtmlHeaderFooter,
                // ApplyWatermark and FileOperations but lacks AutoClassifyLearning. For example,
                // Contains(ProductFeature.PortionMarking) is true here and false for
                // ProfessionalEdition. Because each call returns a new list, a caller that removes
                // a feature changes only its own copy.
                return new List<ProductFeature>
                    {
                        ProductFeature.MetaDataSdk,
                        ProductFeature.AgimoParser,
                        ProductFeature.ApplyAdvancedHeaderFooter,
                        ProductFeature.ApplyDocumentMarkings,
                        ProductFeature.ApplyHtmlHeaderFooter,
                        ProductFeature.ApplyWatermark,
                        ProductFeature.AttachmentMetadataChecking,
                        ProductFeature.BodyTaggingMarkings,
                        ProductFeature.ClassificationAlert,
                        ProductFeature.ClassifyInboundEmail,
                        ProductFeature.ClassifyOutlookCalendarItem,
                        ProductFeature.ClassifyOutlookTasks,
                        ProductFeature.CustomizableHelpTooltips,
                        ProductFeature.CustomXHeader,
                        ProductFeature.DynamicLabels,
                        ProductFeature.FlotParser,
                        ProductFeature.GuidedClassificationDateTimeControls,
                        ProductFeature.GuidedClassificationControlsUnlimited,
                        ProductFeature.OutlookCategories,
                        ProductFeature.PortionMarking,
                        ProductFeature.RecipientAlert,
                        ProductFeature.RmsIntegration,
                        ProductFeature.SchemaItemValueChangeBehaviors,
                        ProductFeature.Justification,
                        ProductFeature.SMimeSupport,
                        ProductFeature.SubjectLineMarking,
                        ProductFeature.TrustedDomains,
                        ProductFeature.WarnPrevent,
                        ProductFeature.AttachmentChecking,
                        ProductFeature.AuditingToMcAfee,
                        ProductFeature.AuditingToSyslog,
                        ProductFeature.AutoClassify,
                        ProductFeature.BccAuditing,
                        ProductFeature.CheckPolicyEvent,
                        ProductFeature.ClassificationChangeEvent,
                        ProductFeature.ContentReview,
                        ProductFeature.ContentValidation,
                        ProductFeature.ContentValidationRedaction,
                        ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
                        ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
                        ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
                        ProductFeature.DynamicFunctionGetTextFromFile,
                        ProductFeature.Favorites,
                        ProductFeature.TaskPaneAlert,
                        ProductFeature.FieldAppearanceType,
                        ProductFeature.FipsCompliantEncryption,
                        ProductFeature.NewMessageEvent,
                        ProductFeature.OneClickClassification,
                        ProductFeature.Redaction,
                        ProductFeature.TmiMetadata,
                        ProductFeature.TrustedLabels,
                        ProductFeature.UserOptInProperty,
                        ProductFeature.AuditToNordatoServer,
                        ProductFeature.CustomIcons,
                        ProductFeature.DocumentCustomProperties,
                        ProductFeature.DocumentInspectorAction,
                        ProductFeature.DynamicPropertyCombineMultiSelect,
                        ProductFeature.MetadataPluginFCI,
                        ProductFeature.MetadataPluginMcAfee,
                        ProductFeature.MultipleOverlayIcons,
                        ProductFeature.OnNewDocumentEvent,
                        ProductFeature.OnPrintEvent,
                        ProductFeature.SaveAsEvent,
                        ProductFeature.SignedTrustedLabels,
                        ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
                        ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
                        ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
                        ProductFeature.MetadataPluginAds,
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
                        ProductFeature.SchemaMapping,
                        ProductFeature.UserProperties,
                        ProductFeature.SetDocumentServerProperties,
                        ProductFeature.FileOperations
                    };
            }
        }

        #endregion
    }
}

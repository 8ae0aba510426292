/*
 * Describes the Professional edition: Edition.Professional, rank 1, not obsolete, with its field
 * name from Edition.Name as the description and a feature list rebuilt on every read.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class ProfessionalEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            // Returns the registered instance, so a deserialized Edition with the same Guid
            // compares equal to it.
            get { return Edition.Professional; }
        }

        public override string Description
        {
            // Resolves to "Professional", the name of the Edition field that holds the matching
            // Guid.
            get { return Edition.Name(Edition.Professional); }
        }

        public override int Rank
        {
            // Uses the same rank as EnterpriseEdition; MilitaryEdition, also not obsolete, uses 0.
            get { return 1; }
        }

        public override bool IsObsolete
        {
            // BaseEdition, StandardEdition, EnterpriseEdition, UltraEdition and
            // ProtectiveMarkingEdition return true here; this edition and MilitaryEdition return
            // false.
            get { return false; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Guided classification here is the GuidedClassificationControlsFifteen entry,
                // where StandardEdition and EnterpriseEdition list
                // GuidedClassificationControlsSeven and MilitaryEdition and UltraEdition list
                // GuidedClassificationControlsUnlimited. MilitaryEdition repeats this list but
                // swaps Fifteen for Unlimited and adds PortionMarking and SignedTrustedLabels. So
                // Contains(ProductFeature.SignedTrustedLabels) is false here and true there.
                // Compared with EnterpriseEdition, this list adds MetaDataSdk, the four Apply
                // entries, Favorites, TaskPaneAlert, CheckPolicyEvent, NewMessageEvent,
                // DynamicPropertyCombineMultiSelect and FileOperations.
                return new List<ProductFeature>
                       {
                           ProductFeature.AgimoParser,
                           ProductFeature.MetaDataSdk,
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
                           ProductFeature.GuidedClassificationControlsFifteen,
                           ProductFeature.OutlookCategories,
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

/*
 * Describes the Enterprise edition by tying Edition.Enterprise to a fixed feature list, rank 1 and
 * an obsolete flag. The description comes from Edition.Name, which reflects over Edition's fields.
 * ProductFeatures builds a new list on every read, so a caller can change what it gets back
 * without affecting later reads or other callers.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class EnterpriseEdition : EditionBase
    {
        #region Public Properties

        /// <summary>
        /// Returns the registered instance, which also equals any deserialized Edition carrying the
        /// same Guid.
        /// </summary>
        public override Edition Edition
        {
            get { return Edition.Enterprise; }
        }

        public override string Description
        {
            // Edition.Name matches by Guid across Edition's public static fields, so this yields
            // "Enterprise"; renaming that field changes the text shown.
            get { return Edition.Name(Edition.Enterprise); }
        }

        public override int Rank
        {
            // Shares rank 1 with ProfessionalEdition; MilitaryEdition and UltraEdition use 0,
            // StandardEdition 3 and BaseEdition 5.
            get { return 1; }
        }

        public override bool IsObsolete
        {
            // Marked obsolete, as BaseEdition, StandardEdition, UltraEdition and
            // ProtectiveMarkingEdition are; MilitaryEdition and ProfessionalEdition are not.
            get { return true; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Every entry of StandardEdition's list also appears here, together with auditing,
                // content validation and redaction, the Active Directory dynamic functions, the
                // OnPrint, OnNewDocument and SaveAs events, and more metadata plugins. Guided
                // classification is the GuidedClassificationControlsSeven entry, as in
                // StandardEdition. Compared with UltraEdition, this list lacks
                // AutoClassifyLearning, Favorites, DynamicPropertyCombineMultiSelect,
                // SignedTrustedLabels, NewMessageEvent, CheckPolicyEvent, TaskPaneAlert and
                // PortionMarking, and it has Seven where Ultra has
                // GuidedClassificationControlsUnlimited. For example,
                // Contains(ProductFeature.Favorites) is false here but true for UltraEdition.
                return new List<ProductFeature>
                       {
                           ProductFeature.AgimoParser,
                            ProductFeature.AttachmentChecking,
                            ProductFeature.AttachmentMetadataChecking,
                            ProductFeature.AuditToNordatoServer,
                            ProductFeature.AuditingToSyslog,
                            ProductFeature.AutoClassify,
                            ProductFeature.AuditingToMcAfee,
                            ProductFeature.BccAuditing,
                            ProductFeature.BodyTaggingMarkings,
                            ProductFeature.ClassificationAlert,
                            ProductFeature.ClassifyInboundEmail,
                            ProductFeature.ClassifyOutlookCalendarItem,
                            ProductFeature.ClassifyOutlookTasks,
                            ProductFeature.ClassificationChangeEvent,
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
                            ProductFeature.FlotParser,
                            ProductFeature.GuidedClassificationDateTimeControls,
                            ProductFeature.GuidedClassificationControlsSeven,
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
                            ProductFeature.SetDocumentServerProperties,
                            ProductFeature.TrustedDomains,
                            ProductFeature.WarnPrevent,
                            ProductFeature.OutlookCategories,
                            ProductFeature.TrustedLabels,
                            ProductFeature.DocumentCustomProperties,
                            ProductFeature.DocumentInspectorAction,
                            ProductFeature.OnPrintEvent,
                            ProductFeature.OnNewDocumentEvent,
                            ProductFeature.SaveAsEvent,
                            ProductFeature.CustomIcons,
                            ProductFeature.UserOptInProperty,
                            ProductFeature.FipsCompliantEncryption,
                            ProductFeature.FieldAppearanceType,
                            ProductFeature.SchemaMapping,
                            ProductFeature.UserProperties
                       };
            }
        }

        #endregion
    }
}

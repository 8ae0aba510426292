/*
 * Describes the TCO product for configuration version four: its identity, the event, property,
 * outcome and action specifications it offers, and the license features it claims. It fits into
 * the EcaProductSpecification base through overrides and into licensing through the
 * ILicensableProductSpecification members in the region at the end. Every list property builds a
 * new list on each read, so a caller can sort or change the result without affecting later reads
 * or other callers. Each Guid is parsed again from its constant on every read.
 */
namespace Nordato.Domain.Common.Products
{
    using Nordato.Domain.Common.Template;
    using Nordato.Domain.Common.Template.Tco.Events;
    using Nordato.Domain.Common.Template.Shared.Properties;
    using Nordato.Domain.Common.Template.Shared.Outcomes;
    using System;
    using System.Collections.Generic;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;
    using Nordato.Domain.Common.Template.Tco.EventActions;
    using Nordato.Domain.Common.Template.Tco.Properties;

    /// <summary>
    /// TCO Product Specification
    /// </summary>
    public class Tco_40_ProductSpecification : EcaProductSpecification, ILicensableProductSpecification
    {
        /// <summary>
        /// ProductType and ProductName are set independently, one as an enum value and one as a
        /// literal string, so changing one leaves the other as it is.
        /// </summary>
        public override NordatoProduct ProductType => NordatoProduct.Tco;

        public override string ProductName => "TCO";

        /// <summary>
        /// Id is parsed from a constant on every read, so all reads yield equal values. It is a
        /// different Guid from the one PredefinedValueIdForProduct returns, and from the Tmc, Tmi
        /// and Tms Ids.
        /// </summary>
        public override Guid Id => Guid.Parse("CF914A9C-42BB-463F-81C3-73A0CD5FE005");

        public override Guid PredefinedValueIdForProduct => Guid.Parse("F86C6542-23BC-4038-9867-274CE386A43A");

        /// <summary>
        /// Version Four is stated here and LicensedProductVersion.V4X is stated separately below.
        /// Nothing in the class derives one from the other.
        /// </summary>
        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.Four;

        /// <summary>
        /// Eleven TCO-specific event specifications, from before-save through upload. The list is
        /// rebuilt on each read, so adding to or removing from the returned list is not kept by
        /// this object.
        /// </summary>
        public override IList<EventSpecification> Events => new List<EventSpecification>
        {
            new TcoOnBeforeSaveEventSpecification(),
            new TcoOnBeforePrintEventSpecification(),
            new TcoOnSaveAndSendEventSpecification(),
            new TcoOnOpenEventSpecification(),
            new TcoOnClassifiedEventSpecification(),
            new TcoOnSaveAsEventSpecification(),
            new TcoOnNewEventSpecification(),
            new TcoOnCloseEventSpecification(),
            new TcoOnPortionMarkEventSpecification(),
            new TcoOnCheckPolicyEventSpecification(),
            new TcoOnUploadEventSpecification()
        };

        /// <summary>
        /// Three property specifications offered to TCO events, covering the environment, the
        /// document and user options. Tmc's list instead has mail user and message entries and uses
        /// a different user-options class.
        /// </summary>
        public override List <EventPropertySpecification> EventProperties => new List <EventPropertySpecification>
        {
            new TcoEnvironmentEventPropertySpecification(),
            new DocumentEventPropertySpecification(),
            new TcoUserOptionsEventPropertySpecification()
        };

        /// <summary>
        /// Offers both Permit and Deny outcomes, whereas Tmc offers Permit alone.
        /// </summary>
        public override IList<EventOutcomeSpecification> EventOutcomes => new List <EventOutcomeSpecification>
        {
            new PermitEventOutcomeSpecification(),
            new DenyEventOutcomeSpecification()
        };

        /// <summary>
        /// Thirteen action specifications, rebuilt on each read. Several share a name with license
        /// features below: watermark, document markings, HTML and advanced header-footer, and
        /// system notification. Nothing in this class links an action to its feature. The last
        /// entry is qualified as Template.EventActions because that namespace is not imported.
        /// Inside Nordato.Domain.Common.Products the name resolves to
        /// Nordato.Domain.Common.Template.EventActions, the namespace Tmc imports for the same
        /// class.
        /// </summary>
        public override IList<EventActionSpecification> EventActions => new List<EventActionSpecification>
        {
            new ApplyDocumentMarkingsEventActionSpecification(),
            new ApplyAdvancedHeaderFooterEventActionSpecification(),
            new ApplyHtmlHeaderFooterEventActionSpecification(),
            new ApplyWatermarkEventActionSpecification(),
            new SetCustomPropertiesEventActionSpecification(),
            new SetClassificationEventActionSpecification(),
            new AddKeywordsEventActionSpecification(),
            new RunDocumentInspectorEventActionSpecification(),
            new DisplayMessageEventActionSpecification(),
            new RemoveBookmarksEventActionSpecification(),
            new RemoveRmsPolicyEventActionSpecification(),
            new RemoveDocumentMarkingsEventActionSpecification(),
            new Template.EventActions.SystemNotificationEventActionSpecification()
        };

        #region ILicensableProductSpecification

        /// <summary>
        /// Ties the license to the TCO entry of NordatoProducts at version V4X. This matches
        /// ConfigurationVersion.Four above but is set separately.
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Tco;
        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Features claimed for the TCO license, built as a new list on each read. Unlike Tmc's
        /// list, it has document-side entries such as OnPrintEvent, OnNewDocumentEvent,
        /// SaveAsEvent, DocumentInspectorAction, DocumentCustomProperties and
        /// SetDocumentServerProperties. It lacks mail entries such as SubjectLineMarking,
        /// BccAuditing and TrustedDomains. It shares the guided classification controls, the Active
        /// Directory dynamic functions and the three auditing targets with Tmc.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
                                                                {
                                                                    ProductFeature.Google,
                                                                    ProductFeature.EnableExternalProcessing,
                                                                    ProductFeature.AutoClassify,
                                                                    ProductFeature.ApplyAdvancedHeaderFooter,
                                                                    ProductFeature.ApplyDocumentMarkings,
                                                                    ProductFeature.ApplyHtmlHeaderFooter,
                                                                    ProductFeature.ApplyWatermark,
                                                                    ProductFeature.AttachmentMetadataChecking,
                                                                    ProductFeature.ContentValidation,
                                                                    ProductFeature.DynamicLabels,
                                                                    ProductFeature.RmsIntegration,
                                                                    ProductFeature.HideNordatoLogo,
                                                                    ProductFeature.Favorites,
                                                                    ProductFeature.OneClickClassification,
                                                                    ProductFeature.PortionMarking,
                                                                    ProductFeature.WarnPrevent,
                                                                    ProductFeature.TmiMetadata,
                                                                    ProductFeature.CustomPrinting,
                                                                    ProductFeature.CloudStorage,
                                                                    ProductFeature.ClassificationAlert,
                                                                    ProductFeature.TaskPaneAlert,
                                                                    ProductFeature.CustomizableHelpTooltips,
                                                                    ProductFeature.GuidedClassificationControlsSeven,
                                                                    ProductFeature.GuidedClassificationControlsTwo,
                                                                    ProductFeature.GuidedClassificationControlsUnlimited,
                                                                    ProductFeature.GuidedClassificationDateTimeControls,
                                                                    ProductFeature.GuidedClassificationControlsFifteen,
                                                                    ProductFeature.FipsCompliantEncryption,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
                                                                    ProductFeature.AuditToNordatoServer,
                                                                    ProductFeature.AuditingToSyslog,
                                                                    ProductFeature.AuditingToMcAfee,
                                                                    ProductFeature.DynamicPropertyCombineMultiSelect,
                                                                    ProductFeature.TrustedLabels,
                                                                    ProductFeature.SignedTrustedLabels,
                                                                    ProductFeature.DocumentCustomProperties,
                                                                    ProductFeature.DocumentInspectorAction,
                                                                    ProductFeature.SetDocumentServerProperties,
                                                                    ProductFeature.OnPrintEvent,
                                                                    ProductFeature.OnNewDocumentEvent,
                                                                    ProductFeature.SaveAsEvent,
                                                                    ProductFeature.ClassificationChangeEvent,
                                                                    ProductFeature.CheckPolicyEvent,
                                                                    ProductFeature.UserOptInProperty,
                                                                    ProductFeature.TaskPaneAlert,
                                                                    ProductFeature.UserProperties,
                                                                    ProductFeature.SystemNotification,
                                                                    ProductFeature.Justification
                                                                };
        
        /// <summary>
        /// False here and in Tmc, true in Tmi and Tms.
        /// </summary>
        public bool LicenseIsBundable => false;

        #endregion
    }
}

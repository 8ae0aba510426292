/*
 * Describes the TMC product for configuration version four, built the same way as the TCO
 * specification: overridden identity members, mail-oriented event and property specifications, and
 * a license feature list through ILicensableProductSpecification. It offers four events, one
 * action and a single Permit outcome. It is also the only one of these specifications that
 * overrides IsPep, returning true. Each list is created anew on every read, so callers can sort or
 * change the result without affecting later reads.
 */
namespace Nordato.Domain.Common.Products
{
    using Nordato.Domain.Common.Template;
    using Nordato.Domain.Common.Template.Events;
    using Nordato.Domain.Common.Template.EventActions;
    using Nordato.Domain.Common.Template.Properties;
    using Nordato.Domain.Common.Template.Shared.Outcomes;
    using Nordato.Domain.Common.Template.Shared.Properties;
    using System;
    using System.Collections.Generic;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;

    public class Tmc_40_ProductSpecification : EcaProductSpecification, ILicensableProductSpecification
    {
        /// <summary>
        /// Both Guids are parsed from constants on every read, so repeated reads return equal
        /// values. They differ from each other and from the TCO, TMI and TMS Guids.
        /// </summary>
        public override Guid Id => Guid.Parse("F5FD19ED-FDA4-43E7-BBE0-1188C7383AC3");

        public override Guid PredefinedValueIdForProduct => Guid.Parse("51857504-158C-41B4-9DC6-7E2E85C3D24E");

        /// <summary>
        /// These members come in a different order than in Tco. Overrides are matched by name, so
        /// the order has no effect.
        /// </summary>
        public override string ProductName => "TMC";

        public override NordatoProduct ProductType => NordatoProduct.Tmc;

        /// <summary>
        /// Version Four pairs with LicensedProductVersion.V4X below, but the two are set
        /// separately, so a change to one does not carry over to the other.
        /// </summary>
        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.Four;

        /// <summary>
        /// Four mail events: send, classification change, new message and check policy. Tco has its
        /// own check-policy class, so the two products share no event specification types.
        /// </summary>
        public override IList<EventSpecification> Events => new List<EventSpecification>
        {
            new TmcOnSendEventSpecification(),
            new TmcOnClassificationChangeEventSpecification(),
            new TmcOnNewMessageEventSpecification(),
            new TmcOnCheckPolicyEventSpecification()
        };

        /// <summary>
        /// A single action: the system notification class that Tco also lists under its qualified
        /// Template.EventActions name. No marking, watermark or header-footer actions are offered
        /// here.
        /// </summary>
        public override IList<EventActionSpecification> EventActions => new List<EventActionSpecification>
        {
            new SystemNotificationEventActionSpecification()
        };

        /// <summary>
        /// Four property specifications: environment, mail user, message and user options.
        /// UserOptionsEventPropertySpecification is a different class from Tco's
        /// TcoUserOptionsEventPropertySpecification, and there is no document entry.
        /// </summary>
        public override List <EventPropertySpecification> EventProperties => new List<EventPropertySpecification>
        {
            new TmcEnvironmentEventPropertySpecification(),
            new MailUserEventPropertySpecification(),
            new MessageEventPropertySpecification(),
            new UserOptionsEventPropertySpecification()
        };

        /// <summary>
        /// Only Permit is offered; unlike Tco, there is no Deny outcome.
        /// </summary>
        public override IList<EventOutcomeSpecification> EventOutcomes => new List <EventOutcomeSpecification>
        {
            new PermitEventOutcomeSpecification()
        };

        /// <summary>
        /// Overridden to true. Tco, Tmi and Tms do not override IsPep.
        /// </summary>
        public override bool IsPep => true;

        #region ILicensableProductSpecification


        /// <summary>
        /// Ties the license to the TMC entry of NordatoProducts at version V4X.
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Tmc;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Features claimed for the TMC license, rebuilt on each read. Mail-specific entries
        /// include TmcWeb, SubjectLineMarking, BodyTaggingMarkings, CustomXHeader, SMimeSupport,
        /// TrustedDomains, BccAuditing, RecipientAlert and OutlookCategories, plus the AgimoParser
        /// and FlotParser entries. It also shares many entries with Tco's list, such as the guided
        /// classification controls, the Active Directory dynamic functions, PortionMarking,
        /// TmiMetadata and the three auditing targets. DynamicFunctionGetTextFromFile appears here
        /// and in Tms but not in Tco.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
                                                                {
                                                                    ProductFeature.TmcWeb,
                                                                    ProductFeature.Google,
                                                                    ProductFeature.EnableExternalProcessing,
                                                                    ProductFeature.BodyTaggingMarkings,
                                                                    ProductFeature.SubjectLineMarking,
                                                                    ProductFeature.ClassificationAlert,
                                                                    ProductFeature.AttachmentMetadataChecking,
                                                                    ProductFeature.AttachmentChecking,
                                                                    ProductFeature.CustomXHeader,
                                                                    ProductFeature.AgimoParser,
                                                                    ProductFeature.FlotParser,
                                                                    ProductFeature.OneClickClassification,
                                                                    ProductFeature.RmsIntegration,
                                                                    ProductFeature.SMimeSupport,
                                                                    ProductFeature.ContentValidation,
                                                                    ProductFeature.ContentValidationRedaction,
                                                                    ProductFeature.Redaction,
                                                                    ProductFeature.ContentReview,
                                                                    ProductFeature.RecipientAlert,
                                                                    ProductFeature.HideNordatoLogo,
                                                                    ProductFeature.Favorites,
                                                                    ProductFeature.AutoClassify,
                                                                    ProductFeature.ClassifyInboundEmail,
                                                                    ProductFeature.ClassifyOutlookCalendarItem,
                                                                    ProductFeature.ClassifyOutlookTasks,
                                                                    ProductFeature.CustomizableHelpTooltips,
                                                                    ProductFeature.WarnPrevent,
                                                                    ProductFeature.Justification,
                                                                    ProductFeature.FipsCompliantEncryption,
                                                                    ProductFeature.CustomPrinting,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
                                                                    ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
                                                                    ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
                                                                    ProductFeature.DynamicFunctionGetTextFromFile,
                                                                    ProductFeature.TrustedDomains,
                                                                    ProductFeature.BccAuditing, 
                                                                    ProductFeature.GuidedClassificationControlsSeven,
                                                                    ProductFeature.GuidedClassificationControlsTwo,
                                                                    ProductFeature.GuidedClassificationControlsUnlimited,
                                                                    ProductFeature.GuidedClassificationDateTimeControls,
                                                                    ProductFeature.GuidedClassificationControlsFifteen,
                                                                    ProductFeature.SchemaItemValueChangeBehaviors,
                                                                    ProductFeature.DynamicLabels,
                                                                    ProductFeature.AuditToNordatoServer,
                                                                    ProductFeature.AuditingToSyslog,
                                                                    ProductFeature.AuditingToMcAfee,
                                                                    ProductFeature.TaskPaneAlert,
                                                                    ProductFeature.OutlookCategories,
                                                                    ProductFeature.TrustedLabels,
                                                                    ProductFeature.NewMessageEvent,
                                                                    ProductFeature.ClassificationChangeEvent,
                                                                    ProductFeature.CheckPolicyEvent,
                                                                    ProductFeature.UserOptInProperty,
                                                                    ProductFeature.PortionMarking,
                                                                    ProductFeature.TmiMetadata,
                                                                    ProductFeature.UserProperties,
                                                                    ProductFeature.SystemNotification
                                                                };

        /// <summary>
        /// False for both EcaProductSpecification-based products, Tco and Tmc; true for Tmi and
        /// Tms.
        /// </summary>
        public bool LicenseIsBundable => false;

        #endregion
    }
}

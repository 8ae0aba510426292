/*
 * Describes the TCD product, a PEP of type PolicyEnforcementClient built on
 * EcaProductSpecification, with the template pieces it offers: permit and deny outcomes, two
 * events, three event actions and two event property groups. It also supplies a predefined value
 * identifier and the licensing data, namely registered product Tcd at version 4.x, a 36-entry
 * feature list and a non-bundlable license. Every list property is expression-bodied, so each read
 * builds new lists holding new instances and two reads never share a list.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Common.Template.EventActions;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Shared.Properties;
using Nordato.Domain.Common.Template.Tcd.EventActions;
using Nordato.Domain.Common.Template.Tcd.Events;
using Nordato.Domain.Common.Template.Tcd.Properties;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    public class Tcd_40_ProductSpecification : EcaProductSpecification, ILicensableProductSpecification
    {
        public override Guid Id => Guid.Parse("7277104F-C9C8-45BE-8ECA-78305EE564A3");

        public override string ProductName => "TCD";

        public override NordatoProduct ProductType => NordatoProduct.PolicyEnforcementClient;
        
        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to products that require a Master Feature to be self-configured
        /// </summary>
        public override bool IsPep => true;

        /// <summary>
        /// Fixed identifier that overrides the base value; Ti_40 returns a different one.
        /// </summary>
        public override Guid PredefinedValueIdForProduct => Guid.Parse("48CD679E-4DB6-4EA6-B244-33328564B0D7");
        
        /// <summary>
        /// Permit first, then deny; both outcome objects are created anew on each read.
        /// </summary>
        public override IList<EventOutcomeSpecification> EventOutcomes => new List<EventOutcomeSpecification>
        {
            new PermitEventOutcomeSpecification(),
            new DenyEventOutcomeSpecification()
        };
        
        /// <summary>
        /// Events are built fresh on each read; Ti_40 offers only a file-examined event of its own.
        /// </summary>
        public override IList<EventSpecification> Events => new List<EventSpecification>
        {
            new TcdOnClassificationChangeEventSpecification(),
            new TcdFileWatcherOnFileExaminedEventSpecification()
        };

        /// <summary>
        /// Three actions, of which Ti_40 lists only ApplyRmsEventActionSpecification, so the system
        /// notification and RMS removal actions appear only here among these specifications.
        /// </summary>
        public override IList<EventActionSpecification> EventActions => new List<EventActionSpecification>
        {
            new SystemNotificationEventActionSpecification(),
            new RemoveApplyRmsEventActionSpecification(),
            new ApplyRmsEventActionSpecification()
        };

        /// <summary>
        /// Environment and file property groups; Ti_40 uses TiEnvironmentEventPropertySpecification
        /// and TiFileEventPropertySpecification instead.
        /// </summary>
        public override List<EventPropertySpecification> EventProperties => new List<EventPropertySpecification>
        {
            new EnvironmentEventPropertySpecification(),
            new FileEventPropertySpecification()
        };

        /// <summary>
        /// License information 
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Tcd;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Thirty-six features, grouped by the inline comments; it holds all three guided
        /// classification control tiers (Two, Fifteen, Unlimited), which are also the only entries
        /// it shares with Tcm_40, and all six Active Directory dynamic functions including both
        /// HasGroup variants.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.MultipleOverlayIcons,
            ProductFeature.MetaDataSdk,
            ProductFeature.DynamicLabels,
            ProductFeature.HideNordatoLogo,
            ProductFeature.CustomizableHelpTooltips,
            ProductFeature.WarnPrevent,
            ProductFeature.CustomPrinting,
            ProductFeature.TmiMetadata,
            ProductFeature.RmsIntegration,
            ProductFeature.GuidedClassificationControlsUnlimited,
            ProductFeature.GuidedClassificationControlsTwo,
            ProductFeature.GuidedClassificationControlsFifteen,
            ProductFeature.GuidedClassificationDateTimeControls,
            ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionActiveDirectoryHasGroup,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryHasGroup,
            ProductFeature.DynamicFunctionGetTextFromFile,
            ProductFeature.DynamicPropertyCombineMultiSelect,
            // EventTriggers
            ProductFeature.ClassificationChangeEvent,
            ProductFeature.CheckPolicyEvent,
            // encryption
            ProductFeature.FipsCompliantEncryption,
            // audit
            ProductFeature.AuditToNordatoServer,
            ProductFeature.AuditingToSyslog,
            ProductFeature.AuditingToMcAfee,
            ProductFeature.Favorites,
            // user
            ProductFeature.UserProperties,
            // notification
            ProductFeature.SystemNotification,
            // validation
            ProductFeature.ContentValidation,
            // auto classification
            ProductFeature.AutoClassify,
            // schema
            ProductFeature.SchemaMapping,
            ProductFeature.SchemaItemValueChangeBehaviors,
            // portion marking
            ProductFeature.PortionMarking,
            // justification
            ProductFeature.Justification
        };

        /// <summary>
        /// Initialised once to false with no setter, unlike the audit log specifications whose
        /// bundlable flag is true.
        /// </summary>
        public bool LicenseIsBundable { get; } = false;
    }
}

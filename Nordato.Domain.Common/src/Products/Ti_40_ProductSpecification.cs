/*
 * Describes the TI product, a PEP of type ApprovalClient built on EcaProductSpecification, with
 * the template pieces it offers: permit and deny outcomes, one file-examined event, one RMS action
 * and two TI-specific property groups. Its licensing data names the Bulk registered product at
 * version 4.x, a 30-entry feature list and a non-bundlable license. Each list property builds a
 * new list on every read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Common.Template.Shared.Outcomes;
using Nordato.Domain.Common.Template.Shared.Properties;
using Nordato.Domain.Common.Template.Tcd.EventActions;
using Nordato.Domain.Common.Template.Ti.Events;
using Nordato.Domain.Common.Template.Ti.Properties;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Products
{
    public class Ti_40_ProductSpecification : EcaProductSpecification, ILicensableProductSpecification
    {
        public override Guid Id => Guid.Parse("594f3144-f8c1-4fcf-a23c-3a8276a28e27");

        public override string ProductName => "TI";

        public override NordatoProduct ProductType => NordatoProduct.ApprovalClient;

        public override ConfigurationVersion ConfigurationVersion => ConfigurationVersion.V1;

        /// <summary>
        /// Applies to products that require a Master Feature to be self-configured
        /// </summary>
        public override bool IsPep => true;

        /// <summary>
        /// Fixed identifier returned on every read, distinct from the one Tcd_40 gives.
        /// </summary>
        public override Guid PredefinedValueIdForProduct => Guid.Parse("86D0ADDF-2BF3-43F1-9BA1-5B4BD0C4A458");
        
        /// <summary>
        /// Same permit and deny outcomes, in the same order, as Tcd_40.
        /// </summary>
        public override IList<EventOutcomeSpecification> EventOutcomes => new List<EventOutcomeSpecification>
        {
            new PermitEventOutcomeSpecification(),
            new DenyEventOutcomeSpecification()
        };
        
        /// <summary>
        /// One event only, where Tcd_40 offers classification change and file watcher events.
        /// </summary>
        public override IList<EventSpecification> Events => new List<EventSpecification>
        {
            new TiOnFileExaminedEventSpecification()
        };

        /// <summary>
        /// Only the RMS apply action, of the three actions Tcd_40 lists.
        /// </summary>
        public override IList<EventActionSpecification> EventActions => new List<EventActionSpecification>
        {
            new ApplyRmsEventActionSpecification()
        };

        /// <summary>
        /// TI-specific groups in place of the EnvironmentEventPropertySpecification and
        /// FileEventPropertySpecification that Tcd_40 lists.
        /// </summary>
        public override List<EventPropertySpecification> EventProperties => new List<EventPropertySpecification>
        {
            new TiEnvironmentEventPropertySpecification(),
            new TiFileEventPropertySpecification()
        };

        /// <summary>
        /// License information
        /// </summary>
        public RegisteredProduct LicensedProduct => NordatoProducts.Bulk;

        public LicensedProductVersion LicensedProductVersion => LicensedProductVersion.V4X;

        /// <summary>
        /// Compared with Tcd_40 this list adds EnableExternalProcessing, CloudStorage and
        /// FileOperations, and leaves out the two-control guided classification tier, both HasGroup
        /// functions, SystemNotification, CustomPrinting, CustomizableHelpTooltips, MetaDataSdk,
        /// PortionMarking and Justification.
        /// </summary>
        public IList<ProductFeature> LicensedProductFeatures => new List<ProductFeature>
        {
            ProductFeature.EnableExternalProcessing,
            ProductFeature.MultipleOverlayIcons,
            ProductFeature.CloudStorage,
            ProductFeature.DynamicLabels,
            ProductFeature.HideNordatoLogo,
            ProductFeature.WarnPrevent,
            ProductFeature.TmiMetadata,
            ProductFeature.RmsIntegration,
            ProductFeature.GuidedClassificationControlsUnlimited,
            ProductFeature.GuidedClassificationControlsFifteen,
            ProductFeature.GuidedClassificationDateTimeControls,
            ProductFeature.DynamicFunctionActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryGetAttribute,
            ProductFeature.DynamicFunctionAlternateActiveDirectoryIsOnline,
            ProductFeature.DynamicFunctionGetTextFromFile,
            ProductFeature.DynamicPropertyCombineMultiSelect,
            // EventTriggers
            ProductFeature.ClassificationChangeEvent,
            ProductFeature.CheckPolicyEvent,
            // encryption
            ProductFeature.FipsCompliantEncryption,
            // audit
            ProductFeature.AuditToNordatoServer, ProductFeature.AuditingToSyslog,
            ProductFeature.AuditingToMcAfee,
            ProductFeature.Favorites,
            // user
            ProductFeature.UserProperties,
            // validation
            ProductFeature.ContentValidation,
            // auto classification
            ProductFeature.AutoClassify,
            // schema
            ProductFeature.SchemaMapping,
            ProductFeature.SchemaItemValueChangeBehaviors,
            // file ops
            ProductFeature.FileOperations
        };

        /// <summary>
        /// Initialised once to false with no setter, matching Tcd_40 and Tcm_40.
        /// </summary>
        public bool LicenseIsBundable { get; } = false;
    }
}

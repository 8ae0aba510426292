/*
 * Describes the obsolete Standard edition: rank 3, its reflected field name as the description,
 * and a feature list built anew on every read.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class StandardEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            // Returns the registered instance, which equals any Edition carrying the same Guid.
            get { return Edition.Standard; }
        }

        public override string Description
        {
            // Edition.Name finds the Edition field with the same Guid and returns "Standard".
            get { return Edition.Name(Edition.Standard); }
        }

        public override bool IsObsolete
        {
            get { return true;}
        }

        public override int Rank
        {
            // Rank 3, where EnterpriseEdition uses 1 and BaseEdition 5.
            get { return 3; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Every entry here also appears in EnterpriseEdition's list, which adds auditing,
                // content validation, redaction, the Active Directory dynamic functions and event
                // entries on top. Guided classification is GuidedClassificationControlsSeven in
                // both. EnterpriseEdition also carries MetadataPluginFCI and one other metadata
                // plugin that this list lacks. For example, Contains(ProductFeature.Redaction) is
                // false here and true for EnterpriseEdition.
                return new List<ProductFeature>
                       {
                           ProductFeature.AgimoParser,
                           ProductFeature.AttachmentMetadataChecking,
                           ProductFeature.BodyTaggingMarkings,
                           ProductFeature.ClassificationAlert,
                           ProductFeature.ClassifyOutlookCalendarItem,
                           ProductFeature.ClassifyOutlookTasks,
                           ProductFeature.CustomXHeader,
                           ProductFeature.CustomizableHelpTooltips,
                           ProductFeature.GuidedClassificationDateTimeControls,
                           ProductFeature.GuidedClassificationControlsSeven,
                           ProductFeature.SchemaItemValueChangeBehaviors,
                           ProductFeature.SubjectLineMarking,
                           ProductFeature.TmiMetadata,
                           ProductFeature.WarnPrevent,
                           ProductFeature.OutlookCategories,
                           ProductFeature.TrustedLabels,
                           ProductFeature.FipsCompliantEncryption,
                           ProductFeature.ClassificationChangeEvent,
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
                           ProductFeature.MetadataPluginMsg
                       };
            }
        }

        #endregion
    }
}

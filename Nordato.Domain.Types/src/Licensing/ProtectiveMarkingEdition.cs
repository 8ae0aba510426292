/*
 * Describes the obsolete Protective Marking edition, with rank 4 and a short feature list built on
 * each read.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class ProtectiveMarkingEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            get { return Edition.ProtectiveMarking; }
        }

        public override string Description
        {
            // A fixed text with a space, rather than Edition.Name(Edition.ProtectiveMarking),
            // which would return the field name "ProtectiveMarking".
            get { return "Protective Marking"; }
        }

        public override int Rank
        {
            // Rank 4 falls between StandardEdition's 3 and BaseEdition's 5.
            get { return 4; }
        }

        public override bool IsObsolete
        {
            get { return true; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Guided classification appears as GuidedClassificationControlsTwo, where
                // StandardEdition and EnterpriseEdition list GuidedClassificationControlsSeven.
                // Unlike StandardEdition, this list includes RecipientAlert and TrustedDomains but
                // has none of the metadata plugin entries.
                return new List<ProductFeature>
                       {
                           ProductFeature.BodyTaggingMarkings,
                           ProductFeature.RecipientAlert,
                           ProductFeature.CustomizableHelpTooltips,
                           ProductFeature.AgimoParser,
                           ProductFeature.ClassifyOutlookCalendarItem,
                           ProductFeature.CustomizableHelpTooltips,
                           ProductFeature.GuidedClassificationControlsTwo,
                           ProductFeature.GuidedClassificationDateTimeControls,
                           ProductFeature.SchemaItemValueChangeBehaviors,
                           ProductFeature.SubjectLineMarking,
                           ProductFeature.ClassificationChangeEvent,
                           ProductFeature.TmiMetadata,
                           ProductFeature.TrustedDomains,
                           ProductFeature.WarnPrevent,
                           ProductFeature.FipsCompliantEncryption
                       };
            }
        }

        #endregion
    }
}

/*
 * Describes the DLP Companion edition as an EditionBase: a fixed edition value, a literal
 * description, an obsolete flag, a rank of 2 and the list of product features the edition
 * includes. Every member is a constant override, so all instances report the same data.
 */
using System.Collections.Generic;
namespace Nordato.Domain.Types.Licensing
{
    public class DlpCompanionEdition : EditionBase
    {
        public override Edition Edition
        {
            get { return Edition.DLPCompanion; }
        }

        public override string Description
        {
            get
            {
                // The description is a literal string returned as is, not looked up from
                // resources.
                return @"DLP Companion";
            }
        }
        /// <summary>
        /// Reports this edition as obsolete for every instance; there is no state that could change
        /// it.
        /// </summary>
        public override bool IsObsolete
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Constant rank of 2, the same on every read and every instance.
        /// </summary>
        public override int Rank
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The entries fall into five groups separated by blank lines. The fourth group holds the
        /// metadata plugin features, and the last covers FIPS-compliant encryption and field
        /// appearance.
        /// </summary>
        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Builds a new list on every read, so a caller that adds or removes entries
                // changes only its own copy, and each read allocates again.
                return new List<ProductFeature>
                    {
                        ProductFeature.OneClickClassification, /*issue 14113 */
                        ProductFeature.BodyTaggingMarkings, /*issue 14113 */
                        ProductFeature.ClassificationChangeEvent, /*issue 14113 */
                        ProductFeature.SubjectLineMarking, /*issue 14113 */
                        
                        ProductFeature.AttachmentChecking, /*issue 14113 */
                        ProductFeature.CustomXHeader, /*issue 14113 */
                        ProductFeature.AgimoParser, /*issue 14113 */
                        ProductFeature.FlotParser, /*issue 14113 */
                        ProductFeature.SchemaItemValueChangeBehaviors, /*issue 14113 */
                        ProductFeature.DynamicLabels, /*issue 14113 */
                        ProductFeature.ClassifyInboundEmail, /*issue 14113 */
                        ProductFeature.ClassifyOutlookCalendarItem, /*issue 14113 */
                        ProductFeature.ClassifyOutlookTasks, /*issue 14113 */
                        ProductFeature.CustomizableHelpTooltips, /*issue 14113 */
                        ProductFeature.WarnPrevent,  /*issue 14113 */
                        ProductFeature.ClassificationAlert, /*issue 14113 */
                        ProductFeature.TmiMetadata, /*issue 14113 */

                        ProductFeature.GuidedClassificationControlsSeven, /*issue 14113 */
                        ProductFeature.GuidedClassificationDateTimeControls, /*issue 14113 */
                        ProductFeature.AuditToNordatoServer,  /*issue 14113 */
                        ProductFeature.AuditingToSyslog, /*issue 14113 */
                        ProductFeature.AuditingToMcAfee, /*issue 14113 */
                        ProductFeature.OutlookCategories, /*issue 14113 */
                        ProductFeature.TrustedLabels,  /*issue 14113 */

                        ProductFeature.MetadataPluginAds,/*issue 14113 */
                        ProductFeature.MetadataPluginFCI, /*issue 14113 */
                        ProductFeature.MetadataPluginMcAfee, /*issue 14113 */
                        ProductFeature.MetadataPluginOffice2003, /*issue 14113 */
                        ProductFeature.MetadataPluginOffice2003Properties, /*issue 14113 */
                        ProductFeature.MetadataPluginOpc, /*issue 14113 */
                        ProductFeature.MetadataPluginOpcProperties, /*issue 14113 */
                        ProductFeature.MetadataPluginPdf, /*issue 14113 */
                        ProductFeature.MetadataPluginPdfProperties, /*issue 14113 */
                        ProductFeature.MetadataPluginDigitalGuardianClassification, /*issue 14113 */
                        ProductFeature.MetadataPluginDigitalGuardianUserClassification, /*issue 14113 */
                        ProductFeature.MultimediaEmbeddedMetadataPlugin, /*issue 14113 */
                        ProductFeature.ImagingEmbeddedMetadataPlugin, /*issue 14113 */
                        ProductFeature.MetadataPluginMsg, /*issue 14113 */

                        ProductFeature.FipsCompliantEncryption, /*issue 14113 */
                        ProductFeature.FieldAppearanceType,  /*issue 14113 */
                    };
            }
        }

    }
}

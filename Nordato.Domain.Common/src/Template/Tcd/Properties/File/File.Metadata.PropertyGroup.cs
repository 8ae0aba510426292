/*
 * Declares three File children for classification data: a current metadata group, an original
 * metadata group that holds the classification as of the last save, and a Boolean flag for whether
 * the file has TMI metadata. Both groups are marked as schema merge points and list no
 * sub-properties of their own here. All three tie themselves to the AttachmentMetadataChecking and
 * TmiMetadata product features through lists built fresh on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tcd.Properties.File
{
    public class FileMetadataEventPropertySpecification : EventPropertySpecification
    {
        public FileMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("9EA439F4-0F82-494D-A6B3-8BB1828C43DF"); } }
        public override string LocalName { get { return "Metadata"; } }
        /// <summary>
        /// The description "File Classification" is what this group holds; LocalName Metadata is
        /// the name under File.
        /// </summary>
        public override string Description { get { return "File Classification"; } }
        public override PropertyType PropertyType { get { return PropertyType.Group; } }
        /// <summary>
        /// Set on both metadata groups and on no other file property in this document; the flag
        /// class below leaves it to the base class.
        /// </summary>
        public override bool IsSchemaMergePoint { get { return true; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> {ProductFeature.AttachmentMetadataChecking, ProductFeature.TmiMetadata}; }
        }

    }

    /// <summary>
    /// Holds the earlier classification: per its description, the values as last saved, just before
    /// a new one is chosen, kept beside the Metadata group in the same group form.
    /// </summary>
    public class FileOriginalMetadataEventPropertySpecification : EventPropertySpecification
    {
        public FileOriginalMetadataEventPropertySpecification (EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("9E3F5289-4D95-4448-A3AB-BE6DC341304F"); } }
        public override string LocalName { get { return "OriginalMetadata"; } }
        public override string Description { get { return "The classification of the file when it was last saved, just before a new classification is selected to be changed"; } }
        public override PropertyType PropertyType { get { return PropertyType.Group; } }
        public override bool IsSchemaMergePoint { get { return true; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature> {ProductFeature.AttachmentMetadataChecking, ProductFeature.TmiMetadata}; }
        }

    }

    public class FileHasMetadataEventPropertySpecification : EventPropertySpecification
    {
        public FileHasMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("F60372CA-1302-45CF-9D07-69BCEE692283"); } }
        public override string LocalName { get { return "HasMetadata"; } }
        public override string Description { get { return "Whether the file has TMI metadata"; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        /// <summary>
        /// Allowed values come from a new TrueFalsePredefinedValueSet on each read, as with the
        /// attribute flags.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            // Same two features as the groups, listed in the other order; a fresh list is made on
            // each read.
            get { return new List<ProductFeature> { ProductFeature.TmiMetadata, ProductFeature.AttachmentMetadataChecking }; }
        }
    }
}

/*
 * Declares a boolean attachment property for the presence of metadata. It is limited to true and
 * false and tied to two product features.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentHasMetadataEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Hands the parent to the base constructor.
        /// </summary>
        public MessageAttachmentHasMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("07F0293B-5D8B-4D3B-988B-C672792A1DB5");
        public override string LocalName => "HasMetadata";
        public override string Description => "Whether the attachment has TMI metadata";
        public override PropertyType PropertyType => PropertyType.Boolean;
        /// <summary>
        /// Each read creates a new two-value list from TrueFalsePredefinedValueSet.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues => new TrueFalsePredefinedValueSet().PredefinedValues;

        /// <summary>
        /// Lists the same two features as MessageAttachmentMetadataEventPropertySpecification, in
        /// the opposite order, and builds a new list on each read.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
        {
            ProductFeature.TmiMetadata,
            ProductFeature.AttachmentMetadataChecking
        };
    }
}

/*
 * Declares the attachment metadata property as a container rather than a single value. It is
 * marked as a schema merge point and tied to two product features.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Properties.Message.Attachment
{
    public class MessageAttachmentMetadataEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Passes the parent to the base constructor.
        /// </summary>
        public MessageAttachmentMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id => Guid.Parse("BAD6DB0A-C44F-4A99-93FA-79BE052712DC");
        public override string LocalName => "Metadata";
        public override string Description => "Attachment Classification";
        public override PropertyType PropertyType => PropertyType.Container;

        /// <summary>
        /// Overrides the base flag with true, and unlike the boolean attachment properties it gives
        /// no predefined values.
        /// </summary>
        public override bool IsSchemaMergePoint => true;

        /// <summary>
        /// Lists the same two features as the has-metadata property in reverse order, rebuilt on
        /// each read.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
        {
            ProductFeature.AttachmentMetadataChecking,
            ProductFeature.TmiMetadata
        };
    }
}

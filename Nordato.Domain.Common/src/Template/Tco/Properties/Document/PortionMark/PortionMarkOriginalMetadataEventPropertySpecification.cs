/*
 * Defines the classification a portion mark had before a new one was chosen, typed and flagged
 * like the current portion-mark Metadata.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark
{
    public class PortionMarkOriginalMetadataEventPropertySpecification : EventPropertySpecification
    {
        public PortionMarkOriginalMetadataEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("7BADABC4-CBDE-47CE-8FFC-7680713F8D9D"); } }
        public override string LocalName { get { return "OriginalMetadata"; } }
        public override string Description { get { return "The original classification of the portion mark just before a new classification is selected"; } }
        /// <summary>
        /// Sharing the local name OriginalMetadata with the document-level property is allowed
        /// because each is placed under a different parent and has its own identifier.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.Metadata; } }
        public override bool IsSchemaMergePoint { get { return true; } }
    }
}

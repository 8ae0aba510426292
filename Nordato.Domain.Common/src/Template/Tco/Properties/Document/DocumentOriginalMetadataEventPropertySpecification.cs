/*
 * Defines the classification held from the last save, kept beside the current Metadata property so
 * both values are available when a save replaces it.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentOriginalMetadataEventPropertySpecification : EventPropertySpecification
    {
        public DocumentOriginalMetadataEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("A8C73AB5-D2ED-4508-8922-2F689CC98616"); } }
        public override string LocalName { get { return "OriginalMetadata"; } }
        public override string Description { get { return "The classification of the document when it was last saved, just before a new classification is selected to overwrite that value at saving time";  } }
        /// <summary>
        /// Same Metadata type and merge-point flag as the current-classification property, so the
        /// two are described alike and differ only in identifier, name and description.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.Metadata; } }
        public override bool IsSchemaMergePoint { get { return true; } }
    }
}

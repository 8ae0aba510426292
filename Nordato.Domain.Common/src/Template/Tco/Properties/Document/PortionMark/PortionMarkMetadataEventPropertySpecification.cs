/*
 * Defines the current classification of a portion mark as a property of type Metadata that is
 * flagged as a schema merge point.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark
{
    public class PortionMarkMetadataEventPropertySpecification : EventPropertySpecification
    {
        public PortionMarkMetadataEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("6DE98812-0EB6-40EA-8386-6E84A4348848"); } }
        public override string LocalName { get { return "Metadata"; } }
        public override string Description { get { return "The current selected classification of the portion mark"; } }
        /// <summary>
        /// Same type and merge-point flag as the document-level Metadata property, though its
        /// identifier differs, so the two stay distinct despite sharing the local name.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.Metadata; } }
        public override bool IsSchemaMergePoint { get { return true; } }
    }
}

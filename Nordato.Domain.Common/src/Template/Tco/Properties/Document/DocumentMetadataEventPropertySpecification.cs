/*
 * Defines the document's current classification as a property of type Metadata that is flagged as
 * a schema merge point.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentMetadataEventPropertySpecification : EventPropertySpecification
    {
        public DocumentMetadataEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("D9D93865-50A3-4379-A189-72A23F0E0C25"); } }
        public override string LocalName { get { return "Metadata"; } }
        public override string Description { get { return "The current selected classification of the document"; } }
        /// <summary>
        /// These two overrides set it apart from plain document properties, which keep the base
        /// type and merge-point flag; the OriginalMetadata properties share both settings.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.Metadata; } }
        public override bool IsSchemaMergePoint { get { return true; } }
    }
}

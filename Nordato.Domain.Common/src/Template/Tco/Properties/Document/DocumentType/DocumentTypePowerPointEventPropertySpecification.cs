/*
 * Defines the presentation entry among the DocumentType container's children, with a fixed
 * identifier and name.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.DocumentType
{
    public class DocumentTypePowerPointEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The DocumentType container passes itself here as the parent.
        /// </summary>
        public DocumentTypePowerPointEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("8BDF6F29-1407-468A-BCF7-079778E65AE5"); } }
        public override string LocalName { get { return "PowerPointPresentation"; } }
        public override string Description { get { return "PowerPoint Presentation"; } }
    }
}

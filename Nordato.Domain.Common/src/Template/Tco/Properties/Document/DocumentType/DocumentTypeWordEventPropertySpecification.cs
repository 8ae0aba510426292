/*
 * Defines the word-processing entry among the DocumentType container's children, with a fixed
 * identifier and name.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.DocumentType
{
    public class DocumentTypeWordEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The DocumentType container passes itself here as the parent.
        /// </summary>
        public DocumentTypeWordEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("E297C68E-EE1C-4036-978D-EBBF25221D53"); } }
        public override string LocalName { get { return "WordDocument"; } }
        public override string Description { get { return "Word Document"; } }
    }
}

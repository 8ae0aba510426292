/*
 * Defines DocumentType, a container whose three children name the kinds of document, each child
 * being its own property with its own identifier.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document.DocumentType;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentTypeEventPropertySpecification : EventPropertySpecification
    {
        public DocumentTypeEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("F3A6D10D-6644-4E85-9CAF-81A5E19F0498"); } }
        public override string LocalName { get { return "DocumentType"; } }
        public override string Description { get { return "Specifies the kind of document whether it is a Word Document, an Excel Spreadsheet or a PowerPoint Presentation, etc"; } }
        public override PropertyType PropertyType { get { return PropertyType.Container; } }
        /// <summary>
        /// A new list is built on each read with the three kinds in a fixed order, each child
        /// created with this instance as its parent; the objects differ between reads.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties { get { return new List<EventPropertySpecification>() {new DocumentTypeWordEventPropertySpecification(this), new DocumentTypeExcelEventPropertySpecification(this), new DocumentTypePowerPointEventPropertySpecification(this)}; } }
    }
}

/*
 * Defines the spreadsheet entry among the DocumentType container's children, with a fixed
 * identifier and name.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.DocumentType
{
    public class DocumentTypeExcelEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The DocumentType container passes itself here as the parent.
        /// </summary>
        public DocumentTypeExcelEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("1F4984BD-E153-44FC-B6C5-805EF207827E"); } }
        public override string LocalName { get { return "ExcelSpreadsheet"; } }
        public override string Description { get { return "Excel Spreadsheet"; } }
    }
}

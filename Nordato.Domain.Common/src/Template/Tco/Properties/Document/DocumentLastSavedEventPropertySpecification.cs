/*
 * Defines the document-level LastSaved property, the file's last-saved stamp, separate from the
 * built-in LastSaveTime entry.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentLastSavedEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentLastSavedEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("9C36429D-1C2B-4532-A3A0-2CFDB2E2218D"); } }
        public override string LocalName { get { return "LastSaved"; } }
        public override string Description { get { return "The date/time stamp of the document (file) when it was last saved"; } }
    }
}

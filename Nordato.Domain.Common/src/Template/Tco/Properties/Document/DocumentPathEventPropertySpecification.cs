/*
 * Defines the Path property, the document's absolute location including its file name, with a
 * fixed identifier.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentPathEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentPathEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("35F3A669-2537-4581-B01A-3ACF9BBE4838"); } }
        public override string LocalName { get { return "Path"; } }
        public override string Description { get { return "The absolute location of the document including the filename"; } }
    }
}

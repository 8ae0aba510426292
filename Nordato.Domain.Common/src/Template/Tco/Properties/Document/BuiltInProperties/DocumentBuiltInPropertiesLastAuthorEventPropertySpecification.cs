/*
 * Defines the LastAuthor entry among a document's built-in properties, with a fixed identifier,
 * local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesLastAuthorEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesLastAuthorEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("FFDD484E-6EEF-4938-99D1-15564B6944D9"); } }
        public override string LocalName { get { return "LastAuthor"; } }
        public override string Description { get { return "The document last author"; } }
    }
}

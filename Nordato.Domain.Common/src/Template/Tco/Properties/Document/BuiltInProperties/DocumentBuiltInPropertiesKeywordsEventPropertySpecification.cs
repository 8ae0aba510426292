/*
 * Defines the Keywords entry among a document's built-in properties, with a fixed identifier,
 * local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesKeywordsEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesKeywordsEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("10423643-D643-4AF0-BC46-C4A752272CC4"); } }
        public override string LocalName { get { return "Keywords"; } }
        public override string Description { get { return "The document keywords"; } }
    }
}

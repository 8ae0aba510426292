/*
 * Defines the Template entry among a document's built-in properties, distinct from the separate
 * TemplateName document property.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesTemplateEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesTemplateEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("6B959C03-E115-479D-894F-D4B886861623"); } }
        public override string LocalName { get { return "Template"; } }
        public override string Description { get { return "The document template"; } }
    }
}

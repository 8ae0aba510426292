/*
 * Defines the Subject entry among a document's built-in properties, with a fixed identifier, local
 * name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesSubjectEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesSubjectEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("156FB279-6550-4075-AA24-D60061CFEE53"); } }
        public override string LocalName { get { return "Subject"; } }
        public override string Description { get { return "The document subject"; } }
    }
}

/*
 * Defines the Category entry among a document's built-in properties, with a fixed identifier,
 * local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesCategoryEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesCategoryEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("52F6B724-85C2-4510-BB3D-F9882D8BB565"); } }
        public override string LocalName { get { return "Category"; } }
        public override string Description { get { return "The document category"; } }
    }
}

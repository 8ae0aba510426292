/*
 * Defines the CreationDate entry among a document's built-in properties; its type is left at the
 * base default, not a dedicated date type.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesCreationDateEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor.
        /// </summary>
        public DocumentBuiltInPropertiesCreationDateEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("7F6ABF2F-6260-4E01-8E3D-1EE250DBF418"); } }
        public override string LocalName { get { return "CreationDate"; } }
        public override string Description { get { return "The document creation date"; } }
    }
}

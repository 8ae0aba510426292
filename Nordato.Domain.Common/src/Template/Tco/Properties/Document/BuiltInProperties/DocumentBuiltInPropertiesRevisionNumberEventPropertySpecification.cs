/*
 * Defines the RevisionNumber entry among a document's built-in properties; its type is left at the
 * base default, not a numeric one.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesRevisionNumberEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor.
        /// </summary>
        public DocumentBuiltInPropertiesRevisionNumberEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("0DE4707C-4A68-4FE4-A9C9-13FEE51E2287"); } }
        public override string LocalName { get { return "RevisionNumber"; } }
        public override string Description { get { return "The document revision number"; } }
    }
}

/*
 * Defines the Author entry among a document's built-in properties, with a fixed identifier, local
 * name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesAuthorEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; this class keeps no state.
        /// </summary>
        public DocumentBuiltInPropertiesAuthorEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("F8C8E054-49ED-47B5-BA2B-07E42C51C7A8"); } }
        public override string LocalName { get { return "Author"; } }
        public override string Description { get { return "The document author"; } }
    }
}

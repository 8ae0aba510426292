/*
 * Defines the Comments entry among a document's built-in properties, with a fixed identifier,
 * local name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesCommentsEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesCommentsEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("8477747F-1B7B-4CCC-BD2F-ED2ED6789107"); } }
        public override string LocalName { get { return "Comments"; } }
        public override string Description { get { return "The document comments"; } }
    }
}

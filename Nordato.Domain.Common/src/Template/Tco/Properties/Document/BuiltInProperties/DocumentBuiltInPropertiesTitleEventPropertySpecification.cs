/*
 * Defines the Title entry among a document's built-in properties, with a fixed identifier, local
 * name and description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.BuiltInProperties
{
    public class DocumentBuiltInPropertiesTitleEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentBuiltInPropertiesTitleEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("EAF6FC26-B44C-487E-8A80-BCE9F21B3D3D"); } }
        public override string LocalName { get { return "Title"; } }
        public override string Description { get { return "The document title."; } }
    }
}

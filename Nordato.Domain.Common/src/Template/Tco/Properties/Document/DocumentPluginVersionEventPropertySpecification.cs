/*
 * Defines the PluginVersion property of a document, with a fixed identifier, local name and
 * description.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    public class DocumentPluginVersionEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// Only forwards the parent to the base constructor; no state is kept here.
        /// </summary>
        public DocumentPluginVersionEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("A22AF5A6-1F75-4D73-BDF9-BC74B25E3B49"); } }
        public override string LocalName { get { return "PluginVersion"; } }
        public override string Description { get { return "The plugin version"; } }
    }
}

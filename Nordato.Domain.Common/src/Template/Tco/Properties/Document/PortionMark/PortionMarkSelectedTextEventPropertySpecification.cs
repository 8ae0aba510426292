/*
 * Defines the SelectedText child of the portion-mark container, holding the text a portion mark
 * covers.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark
{
    public class PortionMarkSelectedTextEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The PortionMark container passes itself here as the parent.
        /// </summary>
        public PortionMarkSelectedTextEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("7BFF0EDA-F205-4981-90A3-5879AEEFEAB6"); } }
        public override string LocalName { get { return "SelectedText"; } }
        public override string Description { get { return "The selected text for the portion mark"; } }
    }
}

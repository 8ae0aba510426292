/*
 * Defines the OriginalTag child of the portion-mark container: the existing tag on a mark that is
 * being edited or deleted.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark
{
    public class PortionMarkOriginalTagEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The PortionMark container passes itself here as the parent.
        /// </summary>
        public PortionMarkOriginalTagEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("818FFA80-994F-488E-AA34-FFB6CDB8BA7C"); } }
        public override string LocalName { get { return "OriginalTag"; } }
        public override string Description { get { return "The original tag on the portion mark to be edited or deleted"; } }
    }
}

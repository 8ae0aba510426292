/*
 * Defines the Action child of the portion-mark container, described as add, edit or delete but
 * left at the base property type.
 */
using System;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark
{
    public class PortionMarkActionEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The PortionMark container passes itself here as the parent.
        /// </summary>
        public PortionMarkActionEventPropertySpecification(EventPropertySpecification parent)
            : base(parent)
        {
        }

        public override Guid Id { get { return Guid.Parse("8595CD88-156F-40D9-9787-56ADE153BCA5"); } }
        public override string LocalName { get { return "Action"; } }
        public override string Description { get { return "Based on the user portion mark action can either be Add / Edit / Delete"; } }
    }
}

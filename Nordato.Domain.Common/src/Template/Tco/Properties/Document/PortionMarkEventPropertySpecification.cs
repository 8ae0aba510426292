/*
 * Defines PortionMark, a container that groups five details of a portion-mark change: the action,
 * the selected text, the new and original classifications and the original tag.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Properties.Document.PortionMark;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tco.Properties.Document
{
    /// <summary>
    /// Declares no constructor, so unlike its sub-properties it is created without passing a
    /// parent.
    /// </summary>
    public class PortionMarkEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id { get { return Guid.Parse("5AF894FA-A1E6-4844-93FA-AE57C54C63E7"); } }
        public override string LocalName { get { return "PortionMark"; } }
        public override string Description { get { return "Specifies the details of the portion mark"; } }
        public override PropertyType PropertyType { get { return PropertyType.Container; } }
        /// <summary>
        /// Each read builds a new list of five new children in this order, each created with this
        /// instance as its parent.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties { get { return new List<EventPropertySpecification>() { new PortionMarkActionEventPropertySpecification(this), new PortionMarkSelectedTextEventPropertySpecification(this), new PortionMarkMetadataEventPropertySpecification(this), new PortionMarkOriginalMetadataEventPropertySpecification(this), new PortionMarkOriginalTagEventPropertySpecification(this) }; } }
    }
}

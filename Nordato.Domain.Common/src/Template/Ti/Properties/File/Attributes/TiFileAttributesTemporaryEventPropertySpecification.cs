/*
 * Subclasses FileAttributesTemporaryEventPropertySpecification, passing the parent through. Only
 * Id is overridden, with a constant Guid; every other member comes from the Tcd base.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesTemporaryEventPropertySpecification : FileAttributesTemporaryEventPropertySpecification
    {
        public TiFileAttributesTemporaryEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("31FA75F3-AB93-4820-953C-EA798FB74C52"); }
        }
    }
}

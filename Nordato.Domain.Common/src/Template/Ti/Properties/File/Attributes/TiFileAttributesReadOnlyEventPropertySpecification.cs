/*
 * Reuses FileAttributesReadOnlyEventPropertySpecification from the Tcd namespace with its own
 * fixed Guid. The parent goes straight to the base, and everything apart from Id is inherited.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesReadOnlyEventPropertySpecification : FileAttributesReadOnlyEventPropertySpecification
    {
        public TiFileAttributesReadOnlyEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("1AC64E37-19A0-49BE-8D78-D0F3460E7C5C"); }
        }
    }
}

/*
 * Reuses FileAttributesArchiveEventPropertySpecification from the Tcd namespace here. The parent
 * goes straight to the base constructor, and only Id is overridden, with its own fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesArchiveEventPropertySpecification : FileAttributesArchiveEventPropertySpecification
    {
        public TiFileAttributesArchiveEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("C97A1DCB-7F88-4DB5-A070-F2F9B59AFC8D"); }
        }
    }
}

/*
 * Subclasses FileAttributesSparseFileEventPropertySpecification, forwarding the parent unchanged.
 * Its only override is Id, which returns a constant Guid for this namespace.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesSparseFileEventPropertySpecification : FileAttributesSparseFileEventPropertySpecification
    {
        public TiFileAttributesSparseFileEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("56E55190-61AC-464F-B959-D0733C9A8C32"); }
        }
    }
}

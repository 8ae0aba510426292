/*
 * Reuses FileAttributesSystemEventPropertySpecification under this namespace. It forwards the
 * parent to the base constructor and replaces only Id with a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesSystemEventPropertySpecification : FileAttributesSystemEventPropertySpecification
    {
        public TiFileAttributesSystemEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("3FD69459-8A7C-4C8B-9F73-FFC1D7258F9E"); }
        }
    }
}

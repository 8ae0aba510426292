/*
 * An internal subclass of FileNameEventPropertySpecification that forwards the parent and
 * overrides only Id with a fixed Guid. Being internal, it can be used only inside its assembly.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    internal class TiFileNameEventPropertySpecification : FileNameEventPropertySpecification
    {
        public TiFileNameEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("F35EF185-1068-4713-B481-D45684350D1F"); }
        }
    }
}

/*
 * Subclasses FileIndexEventPropertySpecification and forwards the parent to its constructor. The
 * only change is Id, which returns a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileIndexEventPropertySpecification : FileIndexEventPropertySpecification
    {
        public TiFileIndexEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("542EC615-ECBE-482B-88D4-561F996C649C"); }
        }
    }
}

/*
 * Subclasses FileExtensionEventPropertySpecification and passes the parent through. Only Id is
 * overridden, with a constant Guid for this namespace.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileExtensionEventPropertySpecification : FileExtensionEventPropertySpecification
    {
        public TiFileExtensionEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("18AC2FDA-6321-4F2A-90F4-CEBF9551899D"); }
        }
    }
}

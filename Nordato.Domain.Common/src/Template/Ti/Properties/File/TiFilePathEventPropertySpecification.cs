/*
 * Reuses FilePathEventPropertySpecification with its own fixed Guid as Id and forwards the parent
 * to the base. The Guid string is wrapped in braces, a form Guid.Parse accepts.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFilePathEventPropertySpecification : FilePathEventPropertySpecification
    {
        public TiFilePathEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("{D3A653F9-1E2D-40F0-87EB-C822B0D629AD}"); }
        }
    }
}

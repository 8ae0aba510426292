/*
 * Reuses FileHasMetadataEventPropertySpecification from the Tcd namespace. It forwards the parent
 * and overrides nothing but Id, which returns a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileHasMetadataEventPropertySpecification : FileHasMetadataEventPropertySpecification
    {
        public TiFileHasMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("717F76F2-77D4-4C32-8587-0B3B22EE4CBA"); }
        }
    }
}

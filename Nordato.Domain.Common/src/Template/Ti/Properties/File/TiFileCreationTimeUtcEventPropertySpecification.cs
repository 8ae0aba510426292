/*
 * Reuses FileCreationTimeUtcEventPropertySpecification from the Tcd namespace. It forwards the
 * parent to the base and overrides only Id with a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileCreationTimeUtcEventPropertySpecification : FileCreationTimeUtcEventPropertySpecification
    {
        public TiFileCreationTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("E58F6DB8-CA42-49E3-B18F-C56C0839ABD1"); }
        }
    }
}

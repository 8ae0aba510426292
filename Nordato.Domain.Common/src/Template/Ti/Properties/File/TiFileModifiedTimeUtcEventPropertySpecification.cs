/*
 * Reuses FileModifiedTimeUtcEventPropertySpecification from the Tcd namespace. It passes the
 * parent to the base and overrides only Id with a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileModifiedTimeUtcEventPropertySpecification : FileModifiedTimeUtcEventPropertySpecification
    {
        public TiFileModifiedTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("AB93AE9A-D8C8-4F6B-B1BE-0BE1696F94CF"); }
        }
    }
}

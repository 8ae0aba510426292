/*
 * Reuses FileLastAccessTimeUtcEventPropertySpecification under this namespace. It passes the
 * parent to the base and overrides only Id with a fixed Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileLastAccessTimeUtcEventPropertySpecification : FileLastAccessTimeUtcEventPropertySpecification
    {
        public TiFileLastAccessTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("9814F586-7760-42C0-B25D-3756CA8900C1"); }
        }
    }
}

/*
 * Subclasses FileAttributesReparsePointEventPropertySpecification, passing the parent to the base
 * and overriding only Id with a fixed Guid. The class is marked Obsolete with the note Not
 * currently in use.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    [Obsolete("Not currently in use")]
    public class TiFileAttributesReparsePointEventPropertySpecification : FileAttributesReparsePointEventPropertySpecification
    {
        public TiFileAttributesReparsePointEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("FC67BC05-E468-43E4-B5AD-6B06BEDB3739"); }
        }
    }
}

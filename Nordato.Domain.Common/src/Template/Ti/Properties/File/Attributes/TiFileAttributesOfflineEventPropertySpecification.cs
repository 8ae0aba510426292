/*
 * Subclasses FileAttributesOfflineEventPropertySpecification, forwarding the parent and overriding
 * only Id with a constant Guid. The type is marked with an Obsolete attribute saying it is not in
 * use.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    [Obsolete("Not currently in use")]
    public class TiFileAttributesOfflineEventPropertySpecification : FileAttributesOfflineEventPropertySpecification
    {
        public TiFileAttributesOfflineEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("6FAB1D30-1D77-44AE-8E0D-F0A4A3F452B5"); }
        }
    }
}

/*
 * Subclasses FileOriginalMetadataEventPropertySpecification and passes the parent through. Only Id
 * is overridden, with its own constant Guid; all other members are inherited.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileOriginalMetadataEventPropertySpecification : FileOriginalMetadataEventPropertySpecification
    {
        public TiFileOriginalMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("2C768D42-57B3-4AED-AF94-C6978DDC03C6"); }
        }
    }
}

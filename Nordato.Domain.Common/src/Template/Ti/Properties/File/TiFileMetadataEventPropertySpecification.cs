/*
 * Subclasses FileMetadataEventPropertySpecification from the Tcd namespace. It forwards the parent
 * unchanged and overrides only Id, which returns a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileMetadataEventPropertySpecification : FileMetadataEventPropertySpecification
    {
        public TiFileMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("541FD10D-5FCC-4334-89EF-F1F23D439427"); }
        }
    }
}

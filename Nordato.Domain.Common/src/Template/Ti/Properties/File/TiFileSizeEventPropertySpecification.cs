/*
 * Subclasses FileSizeEventPropertySpecification from the Tcd namespace. It forwards the parent and
 * overrides nothing but Id, which returns a constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileSizeEventPropertySpecification : FileSizeEventPropertySpecification
    {
        public TiFileSizeEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("566E3471-5093-4181-87EA-DF5935E8407E"); }
        }
    }
}

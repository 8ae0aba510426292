/*
 * Subclasses FileAttributesCompressedEventPropertySpecification from the Tcd namespace. It
 * forwards the parent to the base constructor and overrides nothing but Id, which returns a
 * constant Guid.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesCompressedEventPropertySpecification : FileAttributesCompressedEventPropertySpecification
    {
        public TiFileAttributesCompressedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("6D4584C6-5607-4CFE-8AC9-98DE6EF2B51E"); }
        }
    }
}

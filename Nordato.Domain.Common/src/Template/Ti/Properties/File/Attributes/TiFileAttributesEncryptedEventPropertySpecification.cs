/*
 * Subclasses FileAttributesEncryptedEventPropertySpecification, passing the parent through
 * unchanged. It overrides only Id, so every other member comes from the Tcd base class.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    public class TiFileAttributesEncryptedEventPropertySpecification : FileAttributesEncryptedEventPropertySpecification
    {
        public TiFileAttributesEncryptedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("5CD24985-C5DA-4FAC-A07D-79CCFDD00BB8"); }
        }
    }
}

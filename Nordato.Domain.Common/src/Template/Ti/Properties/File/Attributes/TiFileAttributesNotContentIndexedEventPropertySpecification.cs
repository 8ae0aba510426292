/*
 * Subclasses FileAttributesNotContentIndexedEventPropertySpecification, forwarding the parent and
 * overriding only Id with a fixed Guid. The class carries an Obsolete attribute with the message
 * Not currently in use.
 */
using System;
using Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File.Attributes
{
    [Obsolete("Not currently in use")]
    public class TiFileAttributesNotContentIndexedEventPropertySpecification : FileAttributesNotContentIndexedEventPropertySpecification
    {
        public TiFileAttributesNotContentIndexedEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("7134D639-5A36-4926-A121-EF7B2B3AC91C"); }
        }
    }
}

/*
 * Extends the Tcd file attributes property with its own Guid and replaces SubProperties with
 * attribute properties from this namespace. Each child receives this instance as its parent, and
 * that constructor argument is what links the children to it.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Properties.File.Attributes;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileAttributesEventPropertySpecification : Tcd.Properties.File.FileAttributesEventPropertySpecification
    {
        public TiFileAttributesEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("03B607A9-96FA-46AF-8BA7-EC71A8625B16"); }
        }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Every read builds a new list of seven new child instances: SparseFile, ReadOnly,
                // Hidden, System, Archive, Temporary and Encrypted, returned in that order. Two
                // reads therefore never return the same objects.
                return new List<EventPropertySpecification>
                {
                    new TiFileAttributesSparseFileEventPropertySpecification(this),
                    new TiFileAttributesReadOnlyEventPropertySpecification(this),
                    new TiFileAttributesHiddenEventPropertySpecification(this),
                    new TiFileAttributesSystemEventPropertySpecification(this),
                    new TiFileAttributesArchiveEventPropertySpecification(this),
                    new TiFileAttributesTemporaryEventPropertySpecification(this),
                    new TiFileAttributesEncryptedEventPropertySpecification(this)
                };
            }
        }
    }
}

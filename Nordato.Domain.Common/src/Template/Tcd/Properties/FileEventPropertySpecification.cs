/*
 * Defines the root File property: a multi-valued group whose children are the file name,
 * extension, path, size, index, the three metadata entries, the attributes group and three
 * timestamps. Unlike its children it takes no parent, so it is built through the base class's
 * parameterless constructor. Every read of SubProperties creates twelve new child objects, each
 * given this instance as parent, and the Attributes child in turn builds its own thirteen children
 * when read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tcd.Properties.File;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tcd.Properties
{
    public class FileEventPropertySpecification : EventPropertySpecification
    {
        public override Guid Id { get { return Guid.Parse("456B17A6-086B-4532-BB34-87753314B95A");} }
        public override string LocalName { get { return "File"; } }
        public override string Description { get { return "File properties"; } }
        public override PropertyType PropertyType { get { return PropertyType.Group; } }
        /// <summary>
        /// Marked multi-valued; among the groups in this document only this one sets the flag.
        /// </summary>
        public override bool IsMultiValued { get { return true; } }

        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // A new list on each read; callers that walk it see the children in exactly this
                // order, with HasMetadata ahead of the two metadata groups.
                return new List<EventPropertySpecification>
                {
                    new FileNameEventPropertySpecification(this),
                    new FileExtensionEventPropertySpecification(this),
                    new FilePathEventPropertySpecification(this),
                    new FileSizeEventPropertySpecification(this),
                    new FileIndexEventPropertySpecification(this),
                    new FileHasMetadataEventPropertySpecification(this),
                    new FileMetadataEventPropertySpecification(this),
                    new FileOriginalMetadataEventPropertySpecification(this),
                    new FileAttributesEventPropertySpecification(this),
                    new FileCreationTimeUtcEventPropertySpecification(this),
                    new FileModifiedTimeUtcEventPropertySpecification(this),
                    new FileLastAccessTimeUtcEventPropertySpecification(this)
                };
            }
        }
    }
}

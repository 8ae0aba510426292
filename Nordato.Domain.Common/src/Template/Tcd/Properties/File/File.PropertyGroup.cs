/*
 * Declares the File group's plain children: name, extension, path, size, index, a nested
 * Attributes group and three UTC timestamps. Each takes its parent through the base constructor
 * and returns a fixed Id, LocalName and description. Only the Attributes class overrides
 * PropertyType and SubProperties; the rest take their type from the base class. Reading
 * Attributes' SubProperties builds a new list of thirteen attribute objects, each given the
 * Attributes instance as parent, so the tree below File is built one level at a time, on each
 * read.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Tcd.Properties.File
{
    /// <summary>
    /// Holds the bare file name; the directory part is kept in Path and the extension in
    /// FileExtension.
    /// </summary>
    public class FileNameEventPropertySpecification : EventPropertySpecification
    {
        public FileNameEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("55B4C892-46A7-42CA-83DD-8EF5F5CBE8FA"); } }
        public override string LocalName { get { return "FileName"; } }
        public override string Description { get { return "The file name (not including directory) of the file"; } }

    }

    public class FileExtensionEventPropertySpecification : EventPropertySpecification
    {
        public FileExtensionEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("60C2FE4F-2D59-4404-AF60-6580ED9A2CC5"); } }
        public override string LocalName { get { return "FileExtension"; } }
        public override string Description { get { return "The file extension"; } }
    }

    public class FilePathEventPropertySpecification : EventPropertySpecification
    {
        public FilePathEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("6A0AA5A8-96F3-4917-AD96-9E6801F53367"); } }
        /// <summary>
        /// The name callers see is Path, not FilePath; per the description it holds the directory's
        /// full path.
        /// </summary>
        public override string LocalName { get { return "Path"; } }
        public override string Description { get { return "Gets a string representing the directory's full path"; } }
    }

    public class FileSizeEventPropertySpecification : EventPropertySpecification
    {
        public FileSizeEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("A894949E-72E8-4023-A6C9-F2071C813A11"); } }
        /// <summary>
        /// The unit is carried in the name SizeKB and in the description.
        /// </summary>
        public override string LocalName { get { return "SizeKB"; } }
        public override string Description { get { return "The size of the file in KB"; } }
    }

    public class FileIndexEventPropertySpecification : EventPropertySpecification
    {
        public FileIndexEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("80473895-E7D4-4D23-8945-B0F0DC1B9DA8"); } }
        public override string LocalName { get { return "Index"; } }
        public override string Description { get { return "The index of the file"; } }
    }

    /// <summary>
    /// The only group among these classes; it sets PropertyType to Group and supplies the thirteen
    /// attribute classes as its children.
    /// </summary>
    public class FileAttributesEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("B87E7336-2A55-4104-84EE-F560A0861021"); } }
        public override string LocalName { get { return "Attributes"; } }
        public override string Description { get { return "File Attributes"; } }
        public override PropertyType PropertyType { get { return PropertyType.Group; } }

        /// <summary>
        /// Collection types are fully qualified because this file imports only System and
        /// Nordato.Domain.Types.Api, not System.Collections.Generic.
        /// </summary>
        public override System.Collections.Generic.IList<EventPropertySpecification> SubProperties
        {
            get
            {
                // Each read allocates a new list and thirteen new children, ordered from ReadOnly
                // to RmsTemplateName; the Attributes prefix resolves inside the enclosing File
                // namespace to Tcd.Properties.File.Attributes.
                return new System.Collections.Generic.List<EventPropertySpecification>
                {
                    new Attributes.FileAttributesReadOnlyEventPropertySpecification(this),
                    new Attributes.FileAttributesHiddenEventPropertySpecification(this),
                    new Attributes.FileAttributesSystemEventPropertySpecification(this),
                    new Attributes.FileAttributesArchiveEventPropertySpecification(this),
                    new Attributes.FileAttributesTemporaryEventPropertySpecification(this),
                    new Attributes.FileAttributesSparseFileEventPropertySpecification(this),
                    new Attributes.FileAttributesReparsePointEventPropertySpecification(this),
                    new Attributes.FileAttributesCompressedEventPropertySpecification(this),
                    new Attributes.FileAttributesOfflineEventPropertySpecification(this),
                    new Attributes.FileAttributesNotContentIndexedEventPropertySpecification(this),
                    new Attributes.FileAttributesEncryptedEventPropertySpecification(this),
                    new Attributes.FileAttributesHasRmsProtectionEventPropertySpecification(this),
                    new Attributes.FileAttributesRmsTemplateNameEventPropertySpecification(this)
                };
            }
        }


    }

    /// <summary>
    /// The three timestamps are in UTC per their names and descriptions, and like the other plain
    /// children they set no PropertyType here.
    /// </summary>
    public class FileCreationTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public FileCreationTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("D17A513A-732A-480F-B2C3-1B04DC2C06EB"); } }
        public override string LocalName { get { return "CreationTimeUtc"; } }
        public override string Description { get { return "The file creation time, in coordinated universal time (UTC)"; } }
    }

    public class FileModifiedTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public FileModifiedTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("32E05DF5-4D11-4D1C-8CF3-DC1A1EC95218"); } }
        public override string LocalName { get { return "ModifiedTimeUtc"; } }
        public override string Description { get { return "The file last modified time, in coordinated universal time (UTC)"; } }
    }

    public class FileLastAccessTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public FileLastAccessTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("20B0605D-B9A0-4CA8-B16A-F07CF73B9E35"); } }
        public override string LocalName { get { return "LastAccessTimeUtc"; } }
        public override string Description { get { return "The time the file was last accessed, in coordinated universal time (UTC)"; } }
    }
}

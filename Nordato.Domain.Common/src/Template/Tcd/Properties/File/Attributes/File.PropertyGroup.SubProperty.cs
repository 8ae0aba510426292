/*
 * Defines the thirteen children of a file's Attributes group. Each class holds a fixed GUID Id, a
 * LocalName and a description, and hands its parent to the base constructor. Twelve are Boolean
 * flags whose allowed values come from TrueFalsePredefinedValueSet; the RMS template name class
 * overrides neither PropertyType nor PredefinedValues, so it takes both from the base class.
 * FileAttributesEventPropertySpecification creates one of each, with itself as parent, on every
 * read of its SubProperties, so two reads yield different objects that carry the same Id values.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Types.Api;
namespace Nordato.Domain.Common.Template.Tcd.Properties.File.Attributes
{
    /// <summary>
    /// Read-only flag, the first entry in the Attributes group's child list.
    /// </summary>
    public class FileAttributesReadOnlyEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent goes to the base class unchanged; the Attributes group passes itself here,
        /// which places this flag under it.
        /// </summary>
        public FileAttributesReadOnlyEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        /// <summary>
        /// Guid.Parse runs on every read of Id but always yields the same value, since the string
        /// is constant; each class in this file uses a different GUID.
        /// </summary>
        public override Guid Id { get { return Guid.Parse("99A1ECA7-FFB9-4051-A8BD-1072041D7AEE"); } }
        public override string LocalName { get { return "ReadOnly"; } }
        public override string Description { get { return "It specifies if the file is read-only."; } }
        /// <summary>
        /// Boolean type paired with the true/false values below; each of the twelve flag classes in
        /// this file repeats this pair.
        /// </summary>
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        /// <summary>
        /// A new TrueFalsePredefinedValueSet is made on each read; the instance keeps no state
        /// besides what the base holds for its parent.
        /// </summary>
        public override IList<PredefinedValueSpecification> PredefinedValues {  get {return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Hidden flag, second in the Attributes list; it differs from ReadOnly only in Id, LocalName
    /// and description.
    /// </summary>
    public class FileAttributesHiddenEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesHiddenEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("0607A6E3-8F53-482B-A635-2228290FDA34"); } }
        public override string LocalName { get { return "Hidden"; } }
        public override string Description { get { return "It specifies if the file is Hidden."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// System flag; the LocalName "System" is a plain string and has nothing to do with the System
    /// namespace imported above.
    /// </summary>
    public class FileAttributesSystemEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesSystemEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("C680A9FD-2029-4692-9847-E0F43A213ECF"); } }
        public override string LocalName { get { return "System"; } }
        public override string Description { get { return "It specifies if the file is System file."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Archive flag, fourth in the Attributes list.
    /// </summary>
    public class FileAttributesArchiveEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesArchiveEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("3172D5CF-12F0-46E8-83F8-9FA0932F34FC"); } }
        public override string LocalName { get { return "Archive"; } }
        public override string Description { get { return "It specifies if the file is Archive."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Temporary flag; from here through Encrypted every class follows the same five-member shape
    /// as ReadOnly.
    /// </summary>
    public class FileAttributesTemporaryEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesTemporaryEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("1EBBFFF0-9A00-43FE-A8FA-7C2B058A8E6F"); } }
        public override string LocalName { get { return "Temporary"; } }
        public override string Description { get { return "It specifies if the file is Temporary."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// SparseFile flag; unlike the shorter flag names, its LocalName keeps the word File.
    /// </summary>
    public class FileAttributesSparseFileEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesSparseFileEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("9924BE65-AC21-4409-9CA5-40243C9BE03E"); } }
        public override string LocalName { get { return "SparseFile"; } }
        public override string Description { get { return "It specifies if the file is Sparse File."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Reparse point flag; its description speaks of the file containing a reparse point rather
    /// than being one.
    /// </summary>
    public class FileAttributesReparsePointEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesReparsePointEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("97FF3610-4AC8-4CD6-9781-57AB1D1AD2F8"); } }
        public override string LocalName { get { return "ReparsePoint"; } }
        public override string Description { get { return "It specifies if the file contains a reparse point."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Compressed flag, eighth in the Attributes list.
    /// </summary>
    public class FileAttributesCompressedEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesCompressedEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("40B0C6B5-9EF7-443D-A5FE-0B4E3C52C7D7"); } }
        public override string LocalName { get { return "Compressed"; } }
        public override string Description { get { return "It specifies if the file is Compressed."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Offline flag, ninth in the Attributes list.
    /// </summary>
    public class FileAttributesOfflineEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesOfflineEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("CFF95AD3-7513-483D-9F10-579F113224EE"); } }
        public override string LocalName { get { return "Offline"; } }
        public override string Description { get { return "It specifies if the file is Offline."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// The name is a negative: per its description, true means the file is left out of the
    /// operating system's content indexing, and false means it is indexed.
    /// </summary>
    public class FileAttributesNotContentIndexedEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesNotContentIndexedEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("0CE50A3B-07ED-4CE8-A4A2-84688C5BB9A9"); } }
        public override string LocalName { get { return "NotContentIndexed"; } }
        public override string Description { get { return "It specifies if the file will not be indexed by the operating system's content indexing service."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// Encrypted flag, the last of the plain file attribute flags before the two RMS entries.
    /// </summary>
    public class FileAttributesEncryptedEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesEncryptedEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("74D77BC8-277B-4DE1-8AE0-FEC1FC061444"); } }
        public override string LocalName { get { return "Encrypted"; } }
        public override string Description { get { return "It specifies if the file is Encrypted."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// The last Boolean entry; it says whether RMS has been applied, while the class below holds
    /// the template name when one was used.
    /// </summary>
    public class FileAttributesHasRmsProtectionEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesHasRmsProtectionEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }

        public override Guid Id { get { return Guid.Parse("49B925D1-880C-4A3D-9502-6B32961E7AD0"); } }
        /// <summary>
        /// LocalName uses the upper-case form "HasRMSProtection", though the class name spells it
        /// HasRms.
        /// </summary>
        public override string LocalName { get { return "HasRMSProtection"; } }
        public override string Description { get { return "It specifies if RMS has been applied to the file."; } }
        public override PropertyType PropertyType { get { return PropertyType.Boolean; } }
        public override IList<PredefinedValueSpecification> PredefinedValues { get { return new TrueFalsePredefinedValueSet().PredefinedValues; } }
    }

    /// <summary>
    /// The only non-flag child here: without PropertyType or PredefinedValues overrides, it takes
    /// both from the base class instead of the Boolean type and true/false values the flags set.
    /// </summary>
    public class FileAttributesRmsTemplateNameEventPropertySpecification : EventPropertySpecification
    {
        public FileAttributesRmsTemplateNameEventPropertySpecification(EventPropertySpecification parent) : base(parent) { }
        public override Guid Id { get { return Guid.Parse("4F694DE6-50EE-49F8-81F5-EE5B93F97DA6"); } }
        public override string LocalName { get { return "RMSTemplateName"; } }
        /// <summary>
        /// Per this text, a name is expected only when the file was protected with a template.
        /// </summary>
        public override string Description { get { return "The RMS template name, if the file had been protected with a template."; } }
    }
}

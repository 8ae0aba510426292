/*
 * Specifies the FileNameWithoutExtension leaf of a file event; the class is internal, so only code
 * in this assembly, such as TiFileEventPropertySpecification, creates it.
 */
using System;
using Nordato.Domain.Common.Template.Ti.Properties.File.BuiltInProperties;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    internal class TiFileNameWithoutExtensionEventPropertySpecification : EventPropertySpecification
    {
        public TiFileNameWithoutExtensionEventPropertySpecification(EventPropertySpecification parent): base(parent)
        {
        }
        public override Guid Id
        {
            // The same fixed Id on every read.
            get { return Guid.Parse("ABEB50C8-31A5-4E3C-B9FF-00D261560FA9"); }
        }

        public override string LocalName
        {
            get { return "FileNameWithoutExtension"; }
        }

        public override string Description
        {
            get { return "The file name of the file (not including directory or extension)"; }
        }
    }
}

/*
 * Specifies the ContentModifiedTimeUtc leaf of a file event, which overrides nothing beyond its
 * Id, name and description.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileContentModifiedTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public TiFileContentModifiedTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override Guid Id
        {
            // One literal parsed per read, so every instance carries the same Id.
            get { return Guid.Parse("F54D3EFE-0BF8-412F-9618-19D00F995A32"); }
        }

        public override string LocalName
        {
            get { return "ContentModifiedTimeUtc"; }
        }

        public override string Description
        {
            get { return "The time when the content of the file was modified, in coordinated universal time (UTC)"; }
        }
    }
}

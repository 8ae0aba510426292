/*
 * Specifies the ContentCreatedTimeUtc property of a file event, a leaf that overrides only its Id,
 * name and description.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class TiFileContentCreatedTimeUtcEventPropertySpecification : EventPropertySpecification
    {
        public TiFileContentCreatedTimeUtcEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }
        public override Guid Id
        {
            // Parsed from a constant on each read, so the Id is the same for every instance.
            get { return Guid.Parse("EE5CEA3F-CAFE-4CE7-AA0E-FA80D9C666AA"); }
        }

        public override string LocalName
        {
            get { return "ContentCreatedTimeUtc"; }
        }

        public override string Description
        {
            get { return "The time when the content of the file was created, in coordinated universal time (UTC)"; }
        }
    }
}

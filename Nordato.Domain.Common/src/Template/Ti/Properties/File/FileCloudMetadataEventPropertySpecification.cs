/*
 * Describes the CloudMetadata child of a file event property, with a fixed Guid and typed as a
 * Nordato class.
 */
using System;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Template.Ti.Properties.File
{
    public class FileCloudMetadataEventPropertySpecification : EventPropertySpecification
    {
        public FileCloudMetadataEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            // Parsed from the same literal on every read, so all instances report one Id.
            get { return Guid.Parse("BA25EADB-B295-45BD-B5B0-E3C159ACD06D"); }
        }

        public override string LocalName
        {
            get { return "CloudMetadata"; }
        }

        public override string Description
        {
            get { return "The Cloud Metadata of the File"; }
        }

        public override PropertyType PropertyType
        {
            get { return PropertyType.NordatoClass; }
        }

        /// <summary>
        /// Overridden to true, as the custom document properties specification also does; no
        /// SubProperties are declared here.
        /// </summary>
        public override bool IsFlexibleProperty
        {
            get { return true; }
        }
    }
}

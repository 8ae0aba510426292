/*
 * Defines the root file property of the Ti file event. Its SubProperties list is the first level
 * of the file property tree: document built-in and custom properties, cloud provider groups,
 * times, RMS and Ionic flags, and basic file facts. Each child is created with this instance as
 * its parent, and the built-in properties, Box and Dropbox children add a further level of their
 * own.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.PredefinedValueSets;
using Nordato.Domain.Common.Template.Tcd.Properties;
using Nordato.Domain.Common.Template.Ti.Properties.File;

namespace Nordato.Domain.Common.Template.Ti.Properties
{
    /// <summary>
    /// Has no constructor taking a parent, so it is created without one and serves as the root of
    /// the tree.
    /// </summary>
    public class TiFileEventPropertySpecification : FileEventPropertySpecification
    {
        public override Guid Id
        {
            // Guid.Parse accepts the braced form, so the braces do not change the parsed value.
            get { return Guid.Parse("{8A77968D-5576-4668-B9C2-096740FF97A5}"); }
        }

        /// <summary>
        /// Returns a new list of 26 new children on every read, so callers get fresh instances each
        /// time and changes to the list are not kept. The base class's SubProperties is not called,
        /// so this list replaces it rather than adding to it.
        /// </summary>
        public override IList<EventPropertySpecification> SubProperties
        {
            get
            {
                return new List<EventPropertySpecification>
                {
                    new TiDocumentBuiltInPropertiesEventPropertySpecification(this),
                    new TiDocumentCustomPropertiesEventPropertySpecification(this),
                    new TiFileLastScannedTimeUtcEventPropertySpecification(this),
                    new TiFileOwnerEventPropertySpecification(this),
                    new TiFileRmsProtectedEventPropertySpecification(this),
                    new TiFileRmsTemplateEventPropertySpecification(this),
                    new TiFileIonicProtectedEventPropertySpecification(this),
                    new TiFileLastAccessTimeUtcEventPropertySpecification(this),
                    new TiFileBoxEventPropertySpecification(this),
                    new TiFileDropboxEventPropertySpecification(this),
                    new TiFileContentCreatedTimeUtcEventPropertySpecification(this),
                    new TiFileContentModifiedTimeUtcEventPropertySpecification(this),
                    new TiFileSourceEventPropertySpecification(this),
                    new TiFileNameEventPropertySpecification(this),
                    new TiFileExtensionEventPropertySpecification(this),
                    new TiFilePathEventPropertySpecification(this),
                    new TiFileSizeEventPropertySpecification(this),
                    new TiFileIndexEventPropertySpecification(this),
                    new TiFileHasMetadataEventPropertySpecification(this),
                    new TiFileOriginalMetadataEventPropertySpecification(this),
                    new TiFileAttributesEventPropertySpecification(this),
                    new TiFileCreationTimeUtcEventPropertySpecification(this),
                    new TiFileModifiedTimeUtcEventPropertySpecification(this),
                    new FileCloudMetadataEventPropertySpecification(this),
                    new TiFileDownloadedEventPropertySpecification(this),
                    new TiFileNameWithoutExtensionEventPropertySpecification(this)
                };
            }
        }
    }
}

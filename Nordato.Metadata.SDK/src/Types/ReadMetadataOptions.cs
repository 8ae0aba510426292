/*
 * Read-request switches; the constructor defaults to no recursion, combined metadata returned, and
 * non-verbose plugin output.
 */
namespace Nordato.Metadata.SDK.Types
{
    public class ReadMetadataOptions
    {
        public ReadMetadataOptions()
        {
            RecurseDirectory = false;
            ReturnCombinedMetadata = true;
            VerbosePluginMetadata = false;
        }

        public bool RecurseDirectory { get; set; }

        public bool ReturnCombinedMetadata { get; set; }

        public bool VerbosePluginMetadata { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        public bool ReturnCommonMetadata { get; set; }
    }
}

/*
 * Write-request switches; the constructor defaults to no recursion, Overwrite combining and an
 * empty plugin list.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Metadata.SDK.Types
{
    public class WriteMetadataOptions
    {
        public WriteMetadataOptions()
        {
            RecurseDirectory = false;
	        CombineMode = MetadataCombineMode.Overwrite;
            SpecificPlugins = new List<Guid>();
        }

        public bool RecurseDirectory { get; set; }

        public MetadataCombineMode CombineMode { get; set; }

        /// <summary>
        /// Empty by default, and the setter accepts any sequence, including null.
        /// </summary>
        public IEnumerable<Guid> SpecificPlugins { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        public bool Verbose { get; set; }

        public enum MetadataCombineMode
        {
            Overwrite,
            Combine
        }
    }
}

/*
 * Collects a read call's outcome: one result item per target, an overall status, optional common
 * metadata and conflicting field ids. Results and Status are created empty on construction, while
 * CommonMetadata and ConflictingFieldIds start null.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Metadata.SDK.Types
{
    public class ReadMetadataResponse
    {
        public ReadMetadataResponse()
        {
            Results = new List<ReadMetadataResultItem>();
            Status = new ResponseStatus();
        }

        public IList<ReadMetadataResultItem> Results { get; set; }

        /// <summary>
        /// Scans Results in order and returns the first item whose target file name equals
        /// filename, ignoring case under the current culture; it returns null when Results is null
        /// or nothing matches.
        /// </summary>
        public ReadMetadataResultItem GetFileResultItem(string filename)
        {
            if (Results != null)
            {
                foreach (var f in Results)
                {
                    if (string.Equals(f.Target.GetFileName(), filename, System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        return f;
                    }
                }
            }

            return null;
        }

        public ResponseStatus Status { get; set; }

        public SerializableMetadata CommonMetadata { get; set; }

        public IList<System.Guid> ConflictingFieldIds { get; set; }
    }
}

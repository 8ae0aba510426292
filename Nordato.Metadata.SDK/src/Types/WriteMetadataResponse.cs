/*
 * Collects a write call's outcome as one result item per target plus an overall status, and both
 * are created on construction.
 */
using System.Collections.Generic;

namespace Nordato.Metadata.SDK.Types
{
    public class WriteMetadataResponse
    {
        public WriteMetadataResponse()
        {
            Results = new List<WriteMetadataResultItem>();
            Status = new ResponseStatus();
        }

        public IList<WriteMetadataResultItem> Results { get; set; }

        /// <summary>
        /// Returns the first result whose target file name equals filename, ignoring case under the
        /// current culture; it returns null when Results is null or nothing matches.
        /// </summary>
        public WriteMetadataResultItem GetFileResultItem(string filename)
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
    }
}

/*
 * Per-target write outcome: the target, a status code, error text, a message list that cannot be
 * replaced, and per-plugin detail results that start as an empty list.
 */
using System.Collections.Generic;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Types
{
    public class WriteMetadataResultItem
    {
        public WriteMetadataResultItem()
        {
            PluginDetailedResults = new List<WriteMetadataPluginResultItem>();
        }
        public IList<MetadataMessage> Messages { get; } = new List<MetadataMessage>();

        public IMetadataTarget Target { get; set; }

        /// <summary>
        /// Defaults to Success, the first enum member, until it is set.
        /// </summary>
        public StatusCode Status { get; set; }

        public string ErrorMessage { get; set; }

        public IList<WriteMetadataPluginResultItem> PluginDetailedResults { get; set; }

        public enum StatusCode
        {
            Success,
            ConfigurationError,
            RequestError,
            FileError,
            PluginError,
            PolicyViolation,
            SchemaValidationError
        }
    }
}

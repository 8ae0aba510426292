/*
 * Per-target read outcome: the target, a status code, error text, combined metadata and per-plugin
 * results. Messages starts empty and cannot be replaced, and MetadataList starts as an empty list.
 */
using System.Collections.Generic;
using Nordato.Plugin.Interface;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Metadata.SDK.Types
{
    public class ReadMetadataResultItem
    {
        public ReadMetadataResultItem()
        {
            MetadataList = new List<ReadMetadataPluginResultItem>();
        }

        public IList<MetadataMessage> Messages { get;} = new List<MetadataMessage>();

        public IMetadataTarget Target { get; set; }

        /// <summary>
        /// Defaults to Success, the first enum member, until it is set.
        /// </summary>
        public StatusCode Status { get; set; }

        public string ErrorMessage { get; set; }

        public SerializableMetadata CombinedMetadata { get; set; }

        /// <summary>
        /// Typed as IEnumerable, so any sequence can replace the list the constructor creates.
        /// </summary>
        public IEnumerable<ReadMetadataPluginResultItem> MetadataList { get; set; }

        public enum StatusCode
        {
            Success,
            ConfigurationError,
            RequestError,
            FileError,
            PluginError,
            PolicyViolation,
            NoMetadata,
            SuccessWithErrors
        }
    }
}

/*
 * Overall status of a request: elapsed milliseconds, a status code, error text, and a message list
 * that starts empty and cannot be replaced.
 */
using System.Collections.Generic;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Types
{
    public class ResponseStatus
    {
        public long ElapsedMs { get; set; }
        /// <summary>
        /// Defaults to Success, the first member, and this StatusCode is a separate type from the
        /// per-item enums of the same name.
        /// </summary>
        public StatusCode Status { get; set; }
        public string ErrorMessage { get; set; }
        public List<MetadataMessage> Messages { get; } = new List<MetadataMessage>();

        public enum StatusCode
        {
            Success,
            LicenseError,
            ConfigurationError,
            RequestError,
            PolicyViolation,
            PluginError,
            SuccessWithErrors,
            SchemaValidationError
        }
    }
}

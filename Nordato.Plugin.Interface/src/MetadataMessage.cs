/*
 * One diagnostic entry in OperationResult.Messages: a level, text and an optional exception.
 */
using System;

namespace Nordato.Plugin.Interface
{    
    public class MetadataMessage
    {
        public enum MessageLevel
        {
            Debug,
            Info,
            Warn,
            Error,
            Critical,
            /// <summary>
            /// The aliases share values: Information and Informational equal Info, and Warning
            /// equals Warn, so they compare equal.
            /// </summary>
            Information = Info,
            Informational = Info,
            Warning = Warn
        }
        public MessageLevel Level { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}

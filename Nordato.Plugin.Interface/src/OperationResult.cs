/*
 * Base result for plugin operations: a result code, an error message and a list of messages.
 * ReadResult and WriteResult extend it.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Plugin.Interface
{
    public class OperationResult
    {
        public ResultCode Result { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Each call overwrites Result and appends one message, so repeated calls keep every
        /// message but only the last code. ErrorMessage changes only for a non-empty errorMsg, so
        /// an earlier one is otherwise kept.
        /// </summary>
        public void SetResult(ResultCode resultCode, MetadataMessage.MessageLevel messageLevel, string medadataMsg, 
                                string errorMsg = null, Exception exception = null )
        {
            Result = resultCode;
            var metadataMessage = new MetadataMessage
                {
                    Level = messageLevel,
                    Message = medadataMsg
                };
            this.Messages.Add(metadataMessage);
            if (exception != null)
            {
                metadataMessage.Exception = exception;
            }
            if (!string.IsNullOrEmpty(errorMsg))
            {
                ErrorMessage = errorMsg;
            }
        }
        /// <summary>
        /// Initialised with the object and getter-only, so callers always get a list.
        /// </summary>
        public List<MetadataMessage> Messages { get; } = new List<MetadataMessage>();
    }
}

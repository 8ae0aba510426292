/*
 * Base record of one plugin's outcome: its name, id, result code, error text, and a message list
 * that starts empty and cannot be replaced.
 */
using System;
using System.Collections.Generic;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Types
{
    public class PluginInformation
    {
        public string PluginName { get; set; }
        public Guid PluginId { get; set; }
        public PluginResultCode Result { get; set; }
        public string ErrorMessage { get; set; }
        public List<MetadataMessage> Messages { get; } = new List<MetadataMessage>();
    }
}

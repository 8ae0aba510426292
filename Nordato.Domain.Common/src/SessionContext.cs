/*
 * Carries per-request settings such as user, language, license, read-only and caching flags, and
 * the configuration version. The version starts at the highest value of its enum.
 */
using System;
using Nordato.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common
{
    public class SessionContext : ISessionContext
    {
        public SessionContext()
        {
            // New contexts start at the highest ConfigurationVersion value until a caller assigns
            // another.
            ConfigurationVersion = EnumHelper.GetHighestValue<ConfigurationVersion>();
        }

        public License License { get; set; }
        /// <summary>
        /// Initialized so a fresh context never has a null ConfigurationContext.
        /// </summary>
        public ConfigurationContext ConfigurationContext { get; set; } = new ConfigurationContext();
        public bool LoadAllChildren { get; set; }
        public bool DisableCaching { get; set; }
        public bool ReadOnly { get; set; }
        public DateTime RequestReceivedAt { get; set; }
        public String User { get; set; }
        public String LanguageCode { get; set; }
        public ConfigurationVersion ConfigurationVersion { get; set; }

        public ConfigurationVersion DefaultConfigurationVersion
        {
            get
            {
                var configurationVersion = this.ConfigurationVersion;
                // DoNotUse counts as unset and is replaced by the highest value; any other setting
                // is returned as it is.
                if (configurationVersion == ConfigurationVersion.DoNotUse)
                    configurationVersion = EnumHelper.GetHighestValue<ConfigurationVersion>();

                return configurationVersion;
            }
        }
    }
}

/*
 * Carries one product configuration with its license summary, the id, name and last-modified time
 * of the container it came from, and a numeric error code. Outside this assembly the values are
 * fixed once constructed, because the setters are internal.
 */
#pragma warning disable 1591

namespace Nordato.Runtime.Data
{
    using System;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Licensing;
    using Nordato.Domain.Types.Api.ProductFeatures;

    public class ConfigurationResponse<T> where T : ProductConfiguration
    {
        /// <summary>
        /// Leaves every property at its default (null, Guid.Empty, DateTime.MinValue, 0) so code in
        /// this assembly can fill them through the internal setters.
        /// </summary>
        internal ConfigurationResponse()
        {
            
        }

        public ConfigurationResponse(Guid configContainerId, DateTime lastModified, string name, T config, LicenseSummary licenseSummary, int errorCode)
        {
            this.ConfigContainerId = configContainerId;
            this.ConfigContainerLastModified = lastModified;
            this.ConfigContainerName = name;
            this.ProductConfiguration = config;
            this.LicenseSummary = licenseSummary;
            this.ErrorCode = errorCode;
        }

        public T ProductConfiguration { get; internal set; }
        public LicenseSummary LicenseSummary { get; internal set; }
        public Guid ConfigContainerId { get; internal set; }
        public DateTime ConfigContainerLastModified { get; internal set; }
        public string ConfigContainerName { get; internal set; }
        public int ErrorCode { get; internal set; }
    }
}

#pragma warning restore 1591

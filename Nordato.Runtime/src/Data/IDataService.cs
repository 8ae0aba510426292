/*
 * Contract for the user-data client: a readiness flag with its change event, per-user settings,
 * icons as Base64 text or bytes, and configuration lookup and change checks for a product.
 */
#pragma warning disable 1591

namespace Nordato.Runtime.Data
{ 
    using System;
    using System.Globalization;
    using Nordato.Runtime.DataServices;
    using Nordato.Runtime.Monitoring;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api.ProductFeatures;

    public interface IDataService : IMonitorableService
    {
        event EventHandler IsReadyChanged;
        bool IsReady { get; set; }

        ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(RegisteredProduct product, CultureInfo culture) where T : ProductConfiguration;
        string GetUserSetting(string settingName);
        byte[] GetIconBytes(Guid iconId);
        string GetIcon(Guid iconId);
        void UpdateUserSetting(string settingName, string newValue);

        /// <summary>
        /// The container id and date are optional and default to Guid.Empty and DateTime.MinValue.
        /// </summary>
        bool HasConfigurationChanged(NordatoProduct product, DateTime configurationLastModified, Guid configContainerId = default(Guid), DateTime configContainerLastModified = default(DateTime));
    }
}

#pragma warning restore 1591

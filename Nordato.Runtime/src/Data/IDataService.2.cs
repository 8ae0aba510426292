namespace Nordato.Runtime.Data
{
    using System;
    using System.Globalization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api.ProductFeatures;
    using Nordato.Domain.Types.Licensing;
    using Nordato.Runtime.Monitoring;

    /// <summary>
    /// Contains methods responsible for accessing data.
    /// </summary>            
    public interface IDataService : IMonitorableService
    {
        /// <summary>
        /// Returns the configuration for a given product for the current user
        /// </summary>
        /// <param name="product"> product</param>         
        /// <param name="languageCode"> languageCode </param>   
        ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(NordatoProduct product, string languageCode) where T : ProductConfiguration;

        /// <summary>
        /// Returns the configuration for a given product for the current user
        /// </summary>
        /// <param name="product"> product</param>         
        /// <param name="culture"> culture information </param>
        ConfigurationResponse<T> GetLoggedInUserConfiguration<T>(RegisteredProduct product, CultureInfo culture) where T : ProductConfiguration;

        /// <summary>
        /// Gets the configuration and all configurations for the specified Nordato product and the logged in user with the specified language code.
        /// </summary>
        /// <param name="product">The specified Nordato product for which to retrieve the configuration and all configurations.</param>
        /// <param name="languageCode">The language code associated with the user.</param>
        /// <typeparam name="T">A Nordato product configuration.</typeparam>
        ConfigurationResponse<T> GetLoggedInUserConfigurationAndRetrieveAllConfigurations<T>(NordatoProduct product, string languageCode) where T : ProductConfiguration;

        /// <summary>
        /// Returns the configuration for a given Nordato product
        /// </summary>
        /// <param name="product"> the product </param>                           
        /// <typeparam name="T"> T is the type of configuration </typeparam>                           
        T GetGlobalConfiguration<T>(NordatoProduct product) where T : ProductConfiguration;

        /// <summary>
        /// This uses the product kinds configuration last modified for the given product to determine if it's changed since the last time checked.
        /// </summary>
        /// <param name="product">The given product</param>
        /// <param name="configurationLastModified">The configuration last modified</param>
        /// <param name="configContainerId">The configuration container id most recently checked by the client application</param>
        /// <param name="configContainerLastModified">The configuration container LastModified value most recently checked by the client application</param>
        bool HasConfigurationChanged(NordatoProduct product, DateTime configurationLastModified, Guid configContainerId = new Guid(), DateTime configContainerLastModified = new DateTime());

        /// <summary>
        /// Reads one setting for the logged in user by name.
        /// </summary>
        string GetUserSetting(string settingName);
        /// <summary>
        /// Overwrites the named setting for the logged in user with the new value.
        /// </summary>
        void UpdateUserSetting(string settingName, string newValue);
        /// <summary>
        /// Returns raw icon bytes; GetIcon returns the same icon as a string and is obsolete.
        /// </summary>
        byte[] GetIconBytes(Guid iconId);


        /// <summary>
        /// Use GetIconBytes instead.
        /// </summary>
        [Obsolete("replaced by GetIconBytes")]
        string GetIcon(Guid iconId);
    }
}

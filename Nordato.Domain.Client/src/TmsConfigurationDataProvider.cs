/*
 * Reads one named configuration from an INordatoPackageDataProvider: it finds the ConfigContainer
 * whose Name matches case-insensitively, then fetches that container's TMS or TMI JSON part or its
 * license entity. Every public getter repeats the container lookup, so each call asks the provider
 * for the containers again. The class owns the provider it is given and disposes it in Dispose.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Client.Entities;
using ConfigContainer = Nordato.Domain.Client.Entities.ConfigContainer;

namespace Nordato.Domain.Client
{
    /// <summary>
    ///   Provides access to server configuration data contained in TMS
    /// </summary>
    public class TmsConfigurationDataProvider : IDisposable
    {
        #region Fields and Properties

        /// <summary>
        /// Owned by this instance: Dispose disposes it, so the caller must not keep using it
        /// afterwards.
        /// </summary>
        private readonly INordatoPackageDataProvider nordatoPackageDataProvider;
        private bool disposed;

        #endregion Fields and Properties

        public TmsConfigurationDataProvider(INordatoPackageDataProvider nordatoPackageDataProvider)
        {
            this.nordatoPackageDataProvider = nordatoPackageDataProvider;
        }

        public TmsConfiguration GetTmsConfiguration(string configurationName)
        {
            // When no container matches, this is Guid.Empty and is still passed to GetJsonPart.
            var configurationId = GetConfigurationContainerId(configurationName);
            var jsonTmsConfig = nordatoPackageDataProvider.GetJsonPart(configurationId, (int) NordatoProduct.TMS);
            // Null or empty JSON yields null rather than an exception; TMS parts are read with
            // Json.NET, while TMI parts below use SimpleSerializer.
            if (!string.IsNullOrEmpty(jsonTmsConfig))
                return JsonConvert.DeserializeObject<TmsConfiguration>(jsonTmsConfig);

            return null;
        }

        public TmiConfiguration GetTmiConfiguration(string configurationName)
        {
            var configurationId = GetConfigurationContainerId(configurationName);
            var jsonTmiConfig = nordatoPackageDataProvider.GetJsonPart(configurationId, (int)NordatoProduct.TMI);
            return string.IsNullOrEmpty(jsonTmiConfig) ? null : SimpleSerializer.Deserialize<TmiConfiguration>(jsonTmiConfig);
        }

        public Types.Licensing.License GetLicense(string configurationName)
        {
            Types.Licensing.License coreLicense = null;

            var licenseEntity = GetLicenseEntity(configurationName);
            if (licenseEntity != null)
            {
                // The license is built from the entity's Contents string; the id is then copied
                // separately from the entity.
                coreLicense = LicenseHelper.LicenseStringToDto(licenseEntity.Contents);
                coreLicense.LicenseId = licenseEntity.LicenseId;
            }

            return coreLicense;
        }

        /// <summary>
        ///   Dispose of the package data provider and any managed data
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///   Dispose of the package data provider and any managed data
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // disposed is set even when disposing is false, so a later call never disposes the
            // provider; a second Dispose() is a no-op.
            if (!disposed && disposing)
            {
                nordatoPackageDataProvider.Dispose();
            }
            disposed = true;
        }


        private Guid GetConfigurationContainerId(string configurationName)
        {
            ConfigContainer configContainer = GetConfigurationContainer(configurationName);
            return configContainer != null ? configContainer.ConfigContainerId : Guid.Empty;
        }

        private Entities.License GetLicenseEntity(string configurationName)
        {
            Entities.License licenseEntity = null;
            Guid? licenseId = GetLicenseId(configurationName);
            if (licenseId.HasValue)
                licenseEntity = nordatoPackageDataProvider.GetEntities<Entities.License>().FirstOrDefault(l => l.LicenseId == licenseId);
            return licenseEntity;
        }

        private Guid? GetLicenseId(string configurationName)
        {
            // Starts at Guid.Empty, not null, so when no container matches, HasValue is still true
            // and GetLicenseEntity still queries the licenses.
            Guid? licenseId = Guid.Empty;

            ConfigContainer configContainer = GetConfigurationContainer(configurationName);
            if (configContainer != null)
                licenseId = configContainer.LicenseId;

            return licenseId;
        }

        private ConfigContainer GetConfigurationContainer(string configurationName)
        {
            ConfigContainer configContainer = null;

            var configContainers = nordatoPackageDataProvider.GetEntities<ConfigContainer>();
            // Returns the first container whose Name equals configurationName under
            // invariant-culture, case-insensitive rules; among duplicates the provider's order
            // decides, and a null collection from the provider gives null.
            if (configContainers != null)
                configContainer = configContainers.FirstOrDefault(
                    c => c.Name.Equals(configurationName, StringComparison.InvariantCultureIgnoreCase)
                    );

            return configContainer;
        }
    }
}

namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Collections.Generic;
    using Nordato.Domain.Common.Cache;

    using log4net;

    /// <summary>
    /// Object used to access persisted Nordato entities using cache.
    /// </summary>
    public class NordatoPackageDataProviderCache : INordatoPackageDataProvider
    {
        /// <summary>
        /// Object for ensuring thread safe.
        /// </summary>
        private static readonly object SyncLock = new object();

        /// <summary>
        /// Logger for logging entries.
        /// </summary>
        private readonly ILog logger = LogManager.GetLogger(typeof(NordatoPackageDataProviderCache));

        /// <summary>
        /// The package data provider using the nordato package behind the scene.
        /// </summary>
        private readonly INordatoPackageDataProvider packageDataProvider;

        /// <summary>
        /// Entity cache used to cache data from file.
        /// </summary>
        private readonly IEntityCacheManager entityCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="NordatoPackageDataProviderCache" /> class.
        /// </summary>
        /// <param name="packageDataProvider">The package data provider.</param>
        /// <param name="entityCache">The cache manager.</param>
        public NordatoPackageDataProviderCache(INordatoPackageDataProvider packageDataProvider, IEntityCacheManager entityCache)
        {
            this.packageDataProvider = packageDataProvider;
            this.entityCache = entityCache;
        }

        /// <summary>
        /// Gets the name of the package file open.
        /// </summary>
        /// <returns>Returns the name of the package file</returns>
        public string GetPackageName()
        {
            // The lock is static, so it serializes access across every cache instance, not only
            // within this one.
            lock (SyncLock)
            {
                return this.packageDataProvider.GetPackageName();
            }
        }

        /// <summary>
        /// Returns all entities of a given type in the package.
        /// </summary>
        /// <typeparam name="T">The Type of entities to be returned</typeparam>
        /// <returns>A list of entities of type T</returns>
        public IList<T> GetEntities<T>()
        {
            return this.GetEntities<T>(typeof(T).Name);
        }

        /// <summary>
        /// Returns all entities of the given type and entry name in the package. Will first be retrived from cache
        /// if it's in there, otherwise from file.
        /// </summary>
        /// <typeparam name="T">The type of the entities in the list.</typeparam>
        /// <param name="typeName">The name of the entry in the package with the given data.</param>
        /// <returns>A list of entities of type T</returns>
        public IList<T> GetEntities<T>(string typeName)
        {
            try
            {
                IList<T> entities;

                // Double-checked lookup: a cache hit needs no lock, while a miss is loaded from
                // file by only one thread at a time.
                if (this.entityCache.ContainsKey(typeName))
                {
                    entities = this.entityCache.GetEntities<T>(typeName);
                    this.logger.Debug("Getting entity of type " + typeName + " from entity cache.");
                }
                else
                {
                    lock (SyncLock)
                    {
                        if (this.entityCache.ContainsKey(typeName))
                        {
                            entities = this.entityCache.GetEntities<T>(typeName);
                            this.logger.Debug("Getting entity of type " + typeName + " from entity cache.");
                        }
                        else
                        {
                            // A null result from the inner provider would also be cached under
                            // this name.
                            entities = this.packageDataProvider.GetEntities<T>(typeName);
                            this.entityCache.AddEntitiesToCache(typeName, entities);
                            this.logger.Debug("Adding entity of type " + typeName + " to entity cache.");
                        }
                    }
                }

                return entities;
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into null, unlike the uncached provider, so callers
                // must check for null.
                this.logger.Error("Error in NordatoPackageDataProviderCache.GetEntities: " + ex.Message + ".");
                return null;
            }
        }

        public string GetJsonPart(Guid configContainerGuid, int productId)
        {
            this.logger.DebugFormat(string.Format("Adding JSON part of type {0} to config container {1}.", productId, configContainerGuid));
            string nodeName = NordatoPackageDataProvider.GetSectionName(configContainerGuid, productId);
            IList<string> parts = this.GetEntities<string>(nodeName);
            if (parts != null && parts.Count == 1)
            {
                return parts[0];
            }
            return null;
        }

        /// <summary>
        /// Saves all entities as a JSON byte array to a package and also adds them to the entity cache.
        /// </summary>
        /// <typeparam name="T">The type of the entities in the list.</typeparam>
        /// <param name="entitiesToSave">The entities to save to the package.</param>
        /// <returns>Returns a boolean based on if the entities were saved or not.</returns>
        public bool SaveEntities<T>(IList<T> entitiesToSave)
        {
            return this.SaveEntities(entitiesToSave, typeof(T).Name);
        }

        /// <summary>
        /// Saves all entities as a JSON byte array to a package and also adds them to the entity cache.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the entities in the list.
        /// </typeparam>
        /// <param name="entitiesToSave">
        /// The entities to save to the package.
        /// </param>
        /// <param name="typeName">
        /// Name of the entry in the file.
        /// </param>
        /// <returns>
        /// Returns a boolean based on if the entities were saved or not.
        /// </returns>
        public bool SaveEntities<T>(IList<T> entitiesToSave, string typeName)
        {
            lock (SyncLock)
            {
                // The cache is updated before the file save and is not rolled back if the save
                // returns false or throws.
                this.entityCache.AddEntitiesToCache(typeName, entitiesToSave);
                this.logger.DebugFormat("Adding entity of type " + typeName + " to entity cache.");

                return this.packageDataProvider.SaveEntities(entitiesToSave, typeName);
            }
        }
    
        #region Dispose pattern

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true: release both managed and unmanaged resources; false: releases only unmanaged resources
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes the inner provider on every call, so repeated Dispose calls are passed
            // through to it each time.
            if (disposing)
            {
                lock (SyncLock)
                {
                    if (this.packageDataProvider != null)
                    {
                        this.packageDataProvider.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

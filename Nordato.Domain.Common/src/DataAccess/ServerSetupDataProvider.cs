namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Nordato.Domain.Types.Api;

    using log4net;

    /// <summary>
    /// Reads ServerSetup entities from a package and owns the underlying provider, disposing it
    /// when this object is disposed.
    /// </summary>
    public class ServerSetupDataProvider : IDisposable
    {
        private readonly INordatoPackageDataProvider nordatoPackageDataProvider;

        private readonly ILog logger = LogManager.GetLogger(typeof(ServerSetupDataProvider));

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerSetupDataProvider" /> class.
        /// </summary>
        /// <param name="pkgName">Name of the package.</param>
        public ServerSetupDataProvider(string pkgName)
        {
            this.nordatoPackageDataProvider = new NordatoPackageDataProvider(pkgName);
        }

        /// <summary>
        /// Gets a list of all the server setups in a package.
        /// </summary>
        /// <returns>A list of all server setups in a package.</returns>
        public virtual List<ServerSetup> GetAllServerSetups()
        {
            try
            {
                // Logs the failure together with the package name and rethrows, so callers still
                // see the original exception.
                return this.nordatoPackageDataProvider.GetEntities<ServerSetup>().ToList();
            }
            catch (Exception ex)
            {
                this.logger.Error(
                    "Error when retrieving ServerSetup from " + this.nordatoPackageDataProvider.GetPackageName(), ex);
                throw;
            }
        }

        #region IDispose members

        /// <summary>
        /// The disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        /// <param name="disposing"> Have the class dispose specific objects. </param>
        /// <remarks>
        /// If disposing equals true, it will dispose all managed and unmanged resources.
        /// When true: it may safely access any other objects
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed & disposing)
            {
                // Disposing the inner provider also writes any pending package changes.
                this.nordatoPackageDataProvider.Dispose();
            }

            this.disposed = true;
        }

        #endregion
    }
}

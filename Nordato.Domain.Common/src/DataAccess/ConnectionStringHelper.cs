namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Configuration;

    using Nordato.Common;

    public class ConnectionStringHelper
    {
        public DataProviderConnectionString ClientConnectionString(string sdfDatabaseName)
        {
            // A missing entry stops here with InvalidOperationException, so BuildConnectionString
            // never receives null settings.
            var connectionStringSettings = ConfigurationManager.ConnectionStrings["Nordato"];
            if (connectionStringSettings == null)
            {
                throw new InvalidOperationException(
                    "Could not find a connection string for 'Nordato'.");
            }

            return this.BuildConnectionString(connectionStringSettings, sdfDatabaseName);
        }

        /// <summary>
        /// Modifies the specified connection string so that it contains the specified database name.
        /// </summary>
        /// <param name="sdfConnectionString">The connection string.</param>
        /// <param name="sdfDatabaseName">Name of the database.</param>
        /// <returns>The created connection string.</returns>
        public DataProviderConnectionString BuildConnectionString(ConnectionStringSettings sdfConnectionString, string sdfDatabaseName)
        {
            var connectionString = ArraySizeHelper.RestoreArraySize(sdfConnectionString.ConnectionString);
            var provider = sdfConnectionString.ProviderName;

            const string dataDirectoryPart = @"|DataDirectory|\";
            // The match ignores case, and only the first occurrence counts.
            var indexOfDataDirectoryPart = connectionString.IndexOf(
                dataDirectoryPart,
                StringComparison.InvariantCultureIgnoreCase);

            if (indexOfDataDirectoryPart < 0)
            {
                throw NewConnectionStringException(dataDirectoryPart);
            }

            const string sdfFileNamePart = ".sdf";
            // The search starts at the marker, so an ".sdf" that appears earlier in the string is
            // ignored.
            var indexOfSdfFileNamePart = connectionString.IndexOf(
                sdfFileNamePart,
                indexOfDataDirectoryPart,
                StringComparison.InvariantCultureIgnoreCase);

            if (indexOfSdfFileNamePart < 0)
            {
                throw NewConnectionStringException(sdfFileNamePart);
            }

            // Everything from the marker's end through ".sdf" is replaced, and the extension goes
            // with it. For example, "Data Source=|DataDirectory|\old.sdf;Max Database Size=256"
            // with sdfDatabaseName "client.sdf" becomes "Data
            // Source=|DataDirectory|\client.sdf;Max Database Size=256". With "client" the
            // extension would be gone.
            connectionString = connectionString.Substring(0, indexOfDataDirectoryPart + dataDirectoryPart.Length)
                               + sdfDatabaseName
                               + connectionString.Substring(indexOfSdfFileNamePart + sdfFileNamePart.Length);

            return new DataProviderConnectionString { ConnectionString = connectionString, Provider = provider };
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so the call sites write "throw" and the
        /// compiler sees that they exit.
        /// </summary>
        private static Exception NewConnectionStringException(string connectionPart)
        {
            return new ArgumentException(
                "Could not find " + connectionPart + " in the connection string specified in the Nordato config setting.");
        }
    }
}

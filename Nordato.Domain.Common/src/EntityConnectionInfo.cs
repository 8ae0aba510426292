using System.Configuration;

namespace Nordato.Domain.Common
{
    /// <summary>
    /// Entity Connection info which contains a connection string that the Core team can use to change
    /// to allow them to see more exception information.
    /// </summary>
    public class EntityConnectionInfo : IEntityConnectionInfo
    {
        /// <summary>
        /// Holds the connection settings handed to whatever opens the entity connection.
        /// </summary>
        public ConnectionStringSettings ConnectionStringSettings { get; set; }
    }
}

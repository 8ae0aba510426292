using System.Collections.Generic;

namespace Nordato.Domain.Types.Reporting
{
    /// <summary>
    /// Represents the interface for writing tokenization logs to a database
    /// </summary>
    public interface IDatabaseLogWriter
    {
        /// <summary>
        /// Writes a list of event logs to the database.
        /// This method is responsible for all retries that will be attempted when the database can't be reached
        /// </summary>
        /// <param name="logs">List of logs to write</param>
        /// <returns>True if all log writes were successfull, false otherwise</returns>
        bool WriteEventLogs(List<EventLogEntry> logs);

        /// <summary>
        /// Initializes the database driver if needed.
        /// </summary>
        /// <returns>True if the initialization was successfull, otherwise false</returns>
        bool Initialize();
    }
}

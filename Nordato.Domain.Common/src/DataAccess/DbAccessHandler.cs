/*
 * Runs SQL commands through an ADO.NET DbProviderFactory. Derived classes supply the connection
 * string and the provider name. The synchronous methods each open a fresh connection, build a
 * command through CreateCommand and execute it. A finally block then closes the connection.
 * CreateCommand asks each DbAccessParameterFactory to create its parameter from the command
 * itself. ExecuteAsync can instead run inside a caller's transaction on that transaction's
 * connection. The provider factory is resolved once and reused by every later connection this
 * instance creates.
 */
namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Threading.Tasks;

    public abstract class DbAccessHandler
    {
        /// <summary>
        /// Null until ProviderFactory is first read, then reused for the instance's lifetime.
        /// </summary>
        private DbProviderFactory providerFactory;

        /// <summary>
        /// Gets the database connection string.
        /// </summary>
        public abstract string ConnectionString { get; }

        /// <summary>
        /// Gets DB factory provider.
        /// </summary>
        public abstract string ConnectionProviderName { get; }

        private DbProviderFactory ProviderFactory
        {
            get
            {
                // When ConnectionProviderName is non-empty it is used directly as the invariant
                // name passed to DbProviderFactories.GetFactory.
                return providerFactory ?? (providerFactory = CreateProviderFactory(ConnectionProviderName, ConnectionProviderName));
            }
        }

        /// <summary>
        /// Reads every row of the result into a new DataTable. A null, empty or whitespace
        /// commandText throws ArgumentNullException before any connection is opened.
        /// </summary>
        public DataTable ExecuteDataTable(string commandText, CommandType commandType, IList<DbAccessParameterFactory> parameterFactories)
        {
            if (string.IsNullOrWhiteSpace(commandText))
            {
                throw new ArgumentNullException("commandText", "The argument \"commandText\" must not be null or empty.");
            }

            var result = new DataTable();

            using (var connection = GetDbConnection())
            {
                connection.Open();
                // The finally block closes the connection even when command creation or execution
                // throws. The using block then disposes it.
                try
                {
                    using (var command = this.CreateCommand(connection, commandText, commandType, parameterFactories))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            // Load consumes the whole reader, so the rows are in memory before the
                            // reader and connection are released.
                            result.Load(reader);
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }

            return result;
        }

        public void ExecuteNonQuery(string commandText, CommandType commandType, IList<DbAccessParameterFactory> parameters)
        {
            using (var connection = GetDbConnection())
            {
                connection.Open();
                try
                {
                    using (var command = CreateCommand(connection, commandText, commandType, parameters))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Runs the same command text once per item on one open connection. The converter is
        /// invoked for each item to build that execution's parameters. This method attaches no
        /// transaction to the commands. An empty sequence just opens and closes the connection.
        /// </summary>
        public void ExecuteNonQuery<T>(string commandText, CommandType commandType, IEnumerable<T> items, Func<T, IList<DbAccessParameterFactory>> objectToParameterConverter)
        {
            using (var connection = GetDbConnection())
            {
                connection.Open();
                try
                {
                    foreach (var item in items)
                    {
                        using (var command = CreateCommand(connection, commandText, commandType, objectToParameterConverter.Invoke(item)))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Maps each row with the converter and returns the results in read order.
        /// </summary>
        public List<T> Execute<T>(string commandText, CommandType commandType, IList<DbAccessParameterFactory> parameters,
            Func<IDataReader, T> dataReaderToObjectConverter)
        {
            if (string.IsNullOrWhiteSpace(commandText))
            {
                throw new ArgumentNullException("commandText", "The argument \"commandText\" must not be null or empty.");
            }

            var queryResultList = new List<T>();

            using (var connection = GetDbConnection())
            {
                connection.Open();
                try
                {
                    using (var command = CreateCommand(connection, commandText, commandType, parameters))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var item = dataReaderToObjectConverter.Invoke(reader);
                                // Results equal to default(T) are dropped, which lets a converter
                                // return null to skip a row. For a value type this also drops real
                                // zeros: converter results 0, 5, 0 yield the list [5].
                                if (!EqualityComparer<T>.Default.Equals(item, default(T)))
                                {
                                    queryResultList.Add(item);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }

            return queryResultList;
        }

        /// <summary>
        /// With no transaction, the method opens its own connection and closes it afterwards. With
        /// a transaction, it uses transaction.Connection, which must already be open, and leaves it
        /// open for the caller.
        /// </summary>
        public async Task<List<T>> ExecuteAsync<T>(string commandText, CommandType commandType, IList<DbAccessParameterFactory> parameters, Func<IDataReader, T> dataReaderToObjectConverter, IDbTransaction transaction = null)
        {
            var queryResultList = new List<T>();
            var ownConnection = false;
            IDbConnection connection;
            if (transaction == null)
            {
                ownConnection = true;
                connection = GetDbConnection();
                connection.Open();
            }
            else
            {
                connection = transaction.Connection;
            }

            try
            {
                using (var command = CreateCommand(connection, commandText, commandType, parameters, transaction))
                {
                    // Only DbCommand offers ExecuteReaderAsync. If the provider's command is not a
                    // DbCommand, nothing executes and an empty list is returned.
                    if (command is DbCommand)
                    {
                        var dbCommand = (DbCommand)command;
                        using (var reader = await dbCommand.ExecuteReaderAsync())
                        {
                            // Only the execution is awaited; the rows themselves are read
                            // synchronously.
                            while (reader.Read())
                            {
                                var item = dataReaderToObjectConverter.Invoke(reader);
                                if (!EqualityComparer<T>.Default.Equals(item, default(T)))
                                {
                                    queryResultList.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (ownConnection)
                {
                    connection.Close();
                }
            }

            return queryResultList;
        }

        /// <summary>
        /// Each call returns a new, unopened connection built from the configured connection
        /// string.
        /// </summary>
        protected IDbConnection GetDbConnection()
        {
            return GetDbConnection(ConnectionString);
        }

        /// <summary>
        /// Without a provider name, the connection string is parsed for a "provider" key. For
        /// example, "provider=System.Data.SqlClient;Data Source=x" yields "System.Data.SqlClient".
        /// If neither source gives a name, the method throws ApplicationException.
        /// </summary>
        protected DbProviderFactory CreateProviderFactory(string connectionString, string providerName = null)
        {
            if (string.IsNullOrEmpty(providerName))
            {
                var builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;

                if (builder.ContainsKey("provider"))
                {
                    providerName = builder["provider"].ToString();
                }
            }

            if (string.IsNullOrEmpty(providerName))
            {
                throw new ApplicationException("Could not find a provider in the Connection String");
            }

            return DbProviderFactories.GetFactory(providerName);
        }

        /// <summary>
        /// The transaction is assigned only when one is given. A null parameter list leaves the
        /// command without parameters.
        /// </summary>
        private IDbCommand CreateCommand(IDbConnection connection, string commandText, CommandType commandType, IEnumerable<DbAccessParameterFactory> parameterFactories, IDbTransaction transaction = null)
        {
            var command = connection.CreateCommand();
            if (transaction != null)
            {
                command.Transaction = transaction;
            }

            command.CommandText = commandText;
            command.CommandType = commandType;
            if (parameterFactories != null)
            {
                foreach (var parameter in parameterFactories)
                {
                    // Passing the command lets each factory create a parameter of the same
                    // provider type as the command.
                    var dataParameter = parameter.CreateParameter(command);
                    command.Parameters.Add(dataParameter);
                }
            }

            return command;
        }

        /// <summary>
        /// A blank string throws ArgumentNullException. The connection string is only assigned when
        /// the factory actually returns a connection.
        /// </summary>
        private IDbConnection GetDbConnection(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentNullException("connectionString");
            }

            var connection = ProviderFactory.CreateConnection();
            if (connection != null)
            {
                connection.ConnectionString = connectionString;
            }

            return connection;
        }
    }
}

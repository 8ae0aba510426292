using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Nordato.Domain.Common.DataAccess
{
	/// <summary>
	/// This class extends the DbAccessHandler to work for the admin role provider
	/// </summary>
	public class AdminRoleProviderDbAccessHandler : DbAccessHandler
	{
		/// <summary>
		/// Only the name is kept; the connection string is looked up on each property read.
		/// </summary>
		private readonly string connectionStringName;

		/// <summary>Initializes a new instance of the <see cref="AdminRoleProviderDbAccessHandler"/> class.</summary>
		/// <param name="config">The configuration.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public AdminRoleProviderDbAccessHandler(NameValueCollection config)
		{
			if (config == null)
			{
				throw new ArgumentNullException("config", string.Format("{0} cannot be null", "config"));
			}
			// A missing key leaves the name null, and the property getters then fail.
			connectionStringName = config["connectionStringName"];
		}

		/// <summary>Gets the database connection provider name.</summary>
		public override string ConnectionProviderName { get { return ConfigurationManager.ConnectionStrings[connectionStringName].ProviderName; } }

		/// <summary>Gets the database connection string.</summary>
		public override string ConnectionString { get { return ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString; } }
	}
}

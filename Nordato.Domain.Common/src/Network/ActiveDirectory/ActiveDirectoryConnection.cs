/*
 * Opens and holds one Active Directory binding. The constructor first records a text form of its
 * own arguments for ToString, then Initialize asks a per-instance DirectorySearcherFactory for a
 * searcher and reads the matching DirectoryEntry back from that same factory. Initialize then
 * probes the directory once with FindOne, so building a connection costs a network round trip, and
 * any exception from that probe reaches the constructor's caller. Callers use the searcher and
 * entry through public properties. IsActiveDirectoryAvailable only tests that both were set, and
 * Dispose closes and clears them.
 */
namespace Nordato.Domain.Common.Network.ActiveDirectory
{
	using Nordato.Common.Threading;
	using System.DirectoryServices;
	using System.Diagnostics;
	using System;
	using System.Security;
	using System.Linq.Expressions;
	using log4net;
	using System.Threading;

	public sealed class ActiveDirectoryConnection : IActiveDirectoryConnection, IDisposable
	{
		private string activeDirectoryConnectionString;
		/// <summary>
		/// Each connection gets its own factory, so the factory's DirectoryEntryObject property
		/// reflects only the searcher this instance asked for.
		/// </summary>
		private readonly IDirectorySearcherFactory activeDirectorySearcherFactory = new DirectorySearcherFactory();
		private readonly ExpressionToStringHelper expressionToStringHelper = new ExpressionToStringHelper();

		/// <summary>
		/// Passes a default CancellationToken, which can never be cancelled, to the main
		/// constructor.
		/// </summary>
		public ActiveDirectoryConnection(string ldapBaseQuery, string userNameParam, SecureString passwordParam, bool useGlobalCatalog, int directorySearchTimeoutSec)
            : this(new CancellationToken(), ldapBaseQuery, userNameParam, passwordParam, useGlobalCatalog, directorySearchTimeoutSec)
            { }

        public ActiveDirectoryConnection(CancellationToken token, string ldapBaseQuery, string userNameParam, SecureString passwordParam, bool useGlobalCatalog, int directorySearchTimeoutSec)
		{
			this.DirectoryEntryObject = null;
			this.DirectorySearcherObject = null;
			this.LdapBaseQueryString = string.Empty;

			// A null or empty argument falls back to the current user's domain name. The raw
			// argument, not this trimmed value, is what goes into the ToString text and the debug
			// log.
			this.LdapBaseQueryString = !string.IsNullOrEmpty(ldapBaseQuery)
				? ldapBaseQuery.Trim()
				: Environment.UserDomainName;

			this.SetActiveDirectoryConnectionString(ldapBaseQuery, userNameParam, passwordParam, useGlobalCatalog, directorySearchTimeoutSec);

			Logger.DebugFormat("Global Catalog to override: {0}", useGlobalCatalog);
			Logger.DebugFormat("Domain Name or LDAP string: {0}", ldapBaseQuery);

			this.Initialize(token, this.LdapBaseQueryString, userNameParam, passwordParam, useGlobalCatalog, directorySearchTimeoutSec);
		}

		private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryConnection));

		public bool UseGlobalCatalog { get; set; }
		public bool IsObjectCategoryObjectPresent { get; set; }
		public DirectorySearcher DirectorySearcherObject { get; set; }
		public DirectoryEntry DirectoryEntryObject { get; set; }
		public string LdapBaseQueryString { get; set; }

		public bool IsActiveDirectoryAvailable()
		{
			var isAvailable = false;

			try
			{
				if (this.DirectoryEntryObject != null && this.DirectorySearcherObject != null)
				{
					isAvailable = true;
				}
			}
			catch (Exception e)
			{
				Logger.ErrorFormat("IsActiveDirectoryAvailable failed ==> {0}", e);
			}

			return isAvailable;
		}

		public void Initialize(CancellationToken token, string domainNameOrLdap, string userNameParam, SecureString passwordParam, bool globalCatalog, int directorySearchTimeoutSec)
		{
            Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();

			// An empty value skips all binding and leaves both objects null, so
			// IsActiveDirectoryAvailable then reports false.
			if (!string.IsNullOrEmpty(domainNameOrLdap))
			{
				// A prefixed path binds with the given credentials and leaves UseGlobalCatalog
				// unchanged. A bare name binds through the global-catalog overload without
				// credentials, and only that branch records the flag. In both branches the entry
				// must be read from the factory after CreateDirectorySearcher returns.
				if (domainNameOrLdap.StartsWith("LDAP://", StringComparison.InvariantCultureIgnoreCase)
					|| domainNameOrLdap.StartsWith("GC://", StringComparison.InvariantCultureIgnoreCase))
				{
					this.DirectorySearcherObject = this.activeDirectorySearcherFactory.CreateDirectorySearcher(token, domainNameOrLdap, userNameParam, passwordParam);
					this.DirectoryEntryObject = this.activeDirectorySearcherFactory.DirectoryEntryObject;
				}
				else
				{
					this.DirectorySearcherObject = this.activeDirectorySearcherFactory.CreateDirectorySearcher(token, domainNameOrLdap, globalCatalog);
					this.DirectoryEntryObject = this.activeDirectorySearcherFactory.DirectoryEntryObject;

					this.UseGlobalCatalog = globalCatalog;
				}

				if (this.DirectorySearcherObject != null)
				{
					// The value is taken as seconds only: 30 gives TimeSpan(0,0,0,30), which is
					// thirty seconds.
					this.DirectorySearcherObject.ClientTimeout = new TimeSpan(0, 0, 0, directorySearchTimeoutSec);

					// The filter stays on the searcher after this probe, so later users of
					// DirectorySearcherObject start with it unless they replace it.
					this.DirectorySearcherObject.Filter = "(objectCategory=*)";
					this.IsObjectCategoryObjectPresent = (DirectorySearcherObject.FindOne() != null);
                }
			}

			stopwatch.Stop();
			Logger.DebugFormat("Connecting to Active Directory total process time: {0}.", stopwatch.ElapsedMilliseconds);
		}

		public override string ToString()
		{
			return this.activeDirectoryConnectionString;
		}

		private void SetActiveDirectoryConnectionString(string ldapBaseQuery, string userNameParam, SecureString passwordParam, bool useGlobalCatalog, int directorySearchTimeoutSec)
		{
			// The lambda is never compiled or run. Its body, a call to this constructor with the
			// captured arguments, is only turned into text by the helper.
			Expression<Func<CancellationToken, IActiveDirectoryConnection>> expression = cancelToken => new ActiveDirectoryConnection(cancelToken, ldapBaseQuery, userNameParam, passwordParam, useGlobalCatalog, directorySearchTimeoutSec);
			this.activeDirectoryConnectionString = this.expressionToStringHelper.ExpressionToString(expression.Body);
		}

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Close();
			}
		}

		/// <summary>
		/// The entry is closed before it is disposed, and both references are nulled, so a second
		/// Dispose does nothing.
		/// </summary>
		private void Close()
		{
			if (this.DirectoryEntryObject != null)
			{
				this.DirectoryEntryObject.Close();
				this.DirectoryEntryObject.Dispose();
                this.DirectoryEntryObject = null;
			}

			if (this.DirectorySearcherObject != null)
			{
				this.DirectorySearcherObject.Dispose();
				this.DirectorySearcherObject = null;
			}
		}
		#endregion
	}
}

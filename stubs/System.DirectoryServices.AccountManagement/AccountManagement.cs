// Stand-in for System.DirectoryServices.AccountManagement (Mono has no such assembly), written from 007's callers.
// A machine context answers from this machine's accounts (/etc/passwd and /etc/group where they exist, else the
// current user); a domain context cannot be reached from here, so it fails as an unreachable domain does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
    }

    public enum IdentityType
    {
        SamAccountName = 0,
    }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType) : this(contextType, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name)
        {
            if (contextType != ContextType.Machine)
                throw new PrincipalServerDownException("The server could not be contacted.");
            ContextType = contextType;
        }

        public ContextType ContextType { get; }

        /// <summary>The account names of one of this machine's account files (name is the first ':' field).</summary>
        internal IEnumerable<string> Accounts(string file)
        {
            if (!File.Exists(file))
                return new[] { Environment.UserName };
            return File.ReadAllLines(file).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(':')[0]);
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal : IDisposable
    {
        public PrincipalContext Context { get; protected set; }

        public ContextType ContextType => Context.ContextType;

        public string SamAccountName { get; protected set; }

        protected static bool Matches(IdentityType identityType, string account, string identityValue)
        {
            return string.Equals(account, identityValue, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : Principal
    {
        private UserPrincipal(PrincipalContext context, string account)
        {
            Context = context;
            SamAccountName = account;
        }

        /// <summary>A local account has no user principal name.</summary>
        public string UserPrincipalName => null;

        public static UserPrincipal Current => new UserPrincipal(new PrincipalContext(ContextType.Machine), Environment.UserName);

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            var account = context.Accounts("/etc/passwd").FirstOrDefault(a => Matches(identityType, a, identityValue));
            return account == null ? null : new UserPrincipal(context, account);
        }
    }

    public class GroupPrincipal : Principal
    {
        private GroupPrincipal(PrincipalContext context, string account)
        {
            Context = context;
            SamAccountName = account;
        }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            var account = context.Accounts("/etc/group").FirstOrDefault(a => Matches(identityType, a, identityValue));
            return account == null ? null : new GroupPrincipal(context, account);
        }
    }
}

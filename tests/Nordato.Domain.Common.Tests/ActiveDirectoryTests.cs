using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Common.ValueSetProvider;
using Nordato.Domain.Common.ValueSetProvider.AD;
using Nordato.Domain.Types.ActiveDirectory;
using Unity;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    /// <summary>
    /// The directory service as DependencyRegistration wires it. This machine has no domain, so
    /// lookups are answered from the caches, from this machine's accounts, or fail as offline.
    /// </summary>
    [Collection("Global settings")]
    public class ActiveDirectoryServiceTests
    {
        private readonly IActiveDirectoryService service;
        private readonly IActiveDirectoryCacheManager cache;

        /// <summary>
        /// Registers the caches first and the directory service last, then resolves the service and
        /// its cache manager.
        /// </summary>
        public ActiveDirectoryServiceTests()
        {
            var container = new UnityContainer();
            DependencyRegistration.Register.Cache(container, new CacheManager());
            DependencyRegistration.Register.PersistedCacheManager(container);
            DependencyRegistration.Register.RecipientCacheManager(container);
            DependencyRegistration.Register.UserCacheManager(container);
            DependencyRegistration.Register.RemoteDesktopServices(container);
            DependencyRegistration.Register.GroupSecurityIdentifierCacheManager(container);
            DependencyRegistration.Register.ActiveDirectory(container);
            service = container.Resolve<IActiveDirectoryService>();
            cache = container.Resolve<IActiveDirectoryCacheManager>();
            // The cache manager must be a single shared instance, or entries added through cache
            // would not be seen by service.
            Assert.Same(cache, container.Resolve<IActiveDirectoryCacheManager>());
        }

        /// <summary>
        /// A unique address stops entries from other tests from matching.
        /// </summary>
        private static string Recipient()
        {
            return Guid.NewGuid().ToString("N") + "@example.com";
        }

        [Fact]
        public void RecipientAttributeAndGroupComeFromTheCache()
        {
            var recipient = Recipient();
            cache.AddActiveDirectoryAttribute(recipient, "alice", "department", "Finance", DateTime.Now.AddHours(1), true);
            cache.AddSearchGroup(recipient, "alice", @"CORP\Finance", true, DateTime.Now.AddHours(1), true);

            // The recipient is trimmed before the cache lookup. A blank recipient or a null group
            // throws ArgumentNullException instead of being looked up.
            Assert.Equal("Finance", service.GetAttributeForRecipient(" " + recipient + " ", "alice", "department", true, null));
            Assert.True(service.IsUserInGroup(recipient, "alice", @"CORP\Finance"));
            Assert.Throws<ArgumentNullException>(() => service.GetAttributeForRecipient(" ", "alice", "department", true, null));
            Assert.Throws<ArgumentNullException>(() => service.IsUserInGroup(recipient, "alice", null));
        }

        [Fact]
        public void LocalAccountsAreFoundAndADomainIsUnreachable()
        {
            // ".\" names this machine, so local accounts resolve without a domain. A bare name is
            // not found, and a named domain fails as the server being down.
            Assert.True(service.UserNameExists(@".\root"));
            Assert.False(service.UserNameExists(Environment.MachineName + @"\no-such-user-" + Guid.NewGuid().ToString("N")));
            Assert.False(service.UserNameExists("root"));
            Assert.Throws<PrincipalServerDownException>(() => service.UserNameExists(@"CORP\alice"));

            Assert.True(service.GroupNameExists(@".\root"));
            // Unlike a user name, a domain-qualified group is reported as existing without
            // reaching the domain.
            Assert.True(service.GroupNameExists(@"CORP\Everyone"));
            Assert.False(service.GroupNameExists("root"));

            Assert.False(service.GetWhetherCurrentUserContextIsValid());
        }

        [Fact]
        public void GroupsAreSelectedByAttributeQuery()
        {
            var groups = new[] { Group("Finance", "fin-eu"), Group("Legal", "legal-us"), Group("Finance US", "fin-us") };

            // Queries are "attribute=value": spaces and case are ignored, a trailing "*" matches a
            // prefix, a leading "*" a suffix, and "*" alone matches all. A "*" in the middle
            // throws FormatException, and an empty query throws ArgumentNullException.
            Assert.Equal(new[] { "Finance" }, Names(service.GetGroupsBySearchTerm(groups, "description = FINANCE")));
            Assert.Equal(new[] { "Finance", "Finance US" }, Names(service.GetGroupsBySearchTerm(groups, "description=Finance*")));
            // "*-us" matches both fin-us and legal-us; the Where keeps only Legal.
            Assert.Equal(new[] { "Legal" }, Names(service.GetGroupsBySearchTerm(groups, "mail=*-us").Where(g => g.Attributes["description"] == "Legal")));
            Assert.Equal(3, service.GetGroupsBySearchTerm(groups, "mail=*").Count());
            Assert.Throws<FormatException>(() => service.GetGroupsBySearchTerm(groups, "mail=f*n*"));
            Assert.Throws<ArgumentNullException>(() => service.GetGroupsBySearchTerm(groups, ""));
        }

        [Fact]
        public void GroupValueSetComesFromTheLoggedInUsersCachedGroups()
        {
            // The provider reads the groups cached under the current client user name, so they are
            // stored there first.
            cache.AddLoginUserGroups(service.GetClientUserName(),
                new List<ActiveDirectoryGroup> { Group("Finance", "fin;eu"), Group("Legal", "legal") }, 60);
            var provider = new ActiveDirectoryGroupProvider(service, null);
            var parameters = new Dictionary<string, string>
            {
                { ActiveDirectoryGroupProvider.AdAttributeQueryParameterName, "description=Fin*" },
                { ActiveDirectoryGroupProvider.AdTargetAttributeName, "mail" },
                { "SplitMultipleValues", "true" }
            };

            var values = provider.GetValueSet(provider.Id, parameters).Values.Select(v => v.ValueAsText);

            // Only Finance matches "Fin*". Its mail "fin;eu" becomes two values because
            // SplitMultipleValues is true.
            Assert.Equal(new[] { "fin", "eu" }, values);
            Assert.Equal("AD Group Membership", provider.GetConfiguration().Caption);
        }

        private static ActiveDirectoryGroup Group(string description, string mail)
        {
            var group = new ActiveDirectoryGroup { SamNameWithDomain = @"CORP\" + description };
            group.Attributes["description"] = description;
            group.Attributes["mail"] = mail;
            return group;
        }

        private static IEnumerable<string> Names(IEnumerable<ActiveDirectoryGroup> groups)
        {
            return groups.Select(g => g.Attributes["description"]);
        }
    }
}

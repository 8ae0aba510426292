/*
 * Windows identity and group-membership helpers built on a SID cache taken from the service
 * locator. Group names are turned into SIDs from that cache first, and from ActiveDirectoryHelper
 * otherwise. ExtractGroupName and UpdateGroupSidCacheForUser both fill the cache, so later
 * membership checks can skip the directory lookup. GetWindowsIdentity resolves a user name to an
 * identity, trying the WCF caller and the process identity before a directory search. Each method
 * that calls the service locator carries on without the cache when the locator returns null.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.ServiceModel;
using Nordato.Common;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Network.ActiveDirectory;

namespace Nordato.Domain.Common.Network
{
    public static class WindowsPrincipalHelper
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(WindowsPrincipalHelper));

        public static bool IsUserMemberOfGroup(WindowsIdentity userWindowsIdentity, string groupName)
        {
            bool isMember = false;
            if (userWindowsIdentity != null)
            {
                try
                {
                    var user = new WindowsPrincipal(userWindowsIdentity);

                    SecurityIdentifier groupSid;

                    IGroupSecurityIdentifierCacheManager sidCache = NordatoServiceLocator.Instance.GetService<IGroupSecurityIdentifierCacheManager>();
                    // A null cache or an empty cached value sends the lookup to
                    // ActiveDirectoryHelper, and the SID found there is stored for next time.
                    var cachedValue = sidCache?.GetGroupSidValue(groupName);
                    if (!string.IsNullOrEmpty(cachedValue))
                    {
                        groupSid = new SecurityIdentifier(cachedValue);
                    }
                    else
                    {
                        groupSid = ActiveDirectoryHelper.GetSid(groupName);
                        sidCache?.StoreGroupSidValue(groupName, groupSid.Value);
                    }

                    // IsInRole checks the identity's token groups against the SID, so no name
                    // comparison takes place.
                    isMember = user.IsInRole(groupSid);
                }
                catch (Exception ex)
                {
	                // Any failure, in the lookup or in the role check, leaves the result false.
	                if (Logger.IsWarnEnabled)
	                {
		                Logger.Warn($"Exception checking {nameof(IsUserMemberOfGroup)} for group: '{groupName}'. Message: {ex.Message}");
	                }
                }
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.Info((userWindowsIdentity?.Name ?? "<null identity>") + " is " + (isMember ? "" : " NOT") + " a member of " + groupName);
            }
            return isMember;
        }

        public static string ExtractGroupName(string sidAddedGroupName, bool cacheSid)
        {
            string groupName;
            // Only the first pipe splits the text: "Sales|X" gives "Sales" and, when cacheSid is
            // set, stores X as that group's SID. A name without a pipe is returned unchanged, and
            // a null argument throws.
            int sidIndex = sidAddedGroupName.IndexOf("|", StringComparison.InvariantCultureIgnoreCase);
            if (sidIndex != -1)
            {
                // extract the group name up to the sid
                groupName = sidAddedGroupName.Substring(startIndex: 0, length: sidIndex);
                if (cacheSid)
                {
                    // cache the sid value
                    string sidValue = sidAddedGroupName.Substring(sidIndex + 1);
                    NordatoServiceLocator.Instance.GetService<IGroupSecurityIdentifierCacheManager>()?.StoreGroupSidValue(groupName, sidValue);
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug($"Cached SID value provided with group name '{groupName}'.");
                    }
                }
            }
            else
            {
                groupName = sidAddedGroupName;
            }
            return groupName;
        }

        public static WindowsIdentity GetWindowsIdentity(string userName)
        {
            // A null or empty name means the process identity is returned.
            if (string.IsNullOrEmpty(userName))
            {
                return WindowsIdentity.GetCurrent();
            }

            userName = userName.Trim();

            // Names are compared case-insensitively in the current culture, first against the WCF
            // caller and then against the process identity.
            WindowsIdentity winId = ServiceSecurityContext.Current?.WindowsIdentity;
            if (winId != null && string.Equals(winId.Name, userName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug($"{nameof(GetWindowsIdentity)}: returning ServiceSecurityContext.Current.WindowsIdentity for '{userName}'.");
                }

                return ServiceSecurityContext.Current.WindowsIdentity;
            }

            winId = WindowsIdentity.GetCurrent();
            if (winId != null && string.Equals(winId.Name, userName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug($"{nameof(GetWindowsIdentity)}: returning WindowsIdentity.GetCurrent() for '{userName}'.");
                }

	            return winId;
            }

            var message = string.Empty;
	        try
	        {
		        string userDomain = ".";
		        string user = userName;
		        int slashIndex = userName.IndexOf("\\", StringComparison.Ordinal);
		        if (slashIndex != -1)
		        {
			        userDomain = userName.Substring(startIndex: 0, length: slashIndex).Trim();
			        user = userName.Substring(startIndex: slashIndex + 1, length: userName.Length - slashIndex - 1).Trim();
		        }

				// "." or this machine's name selects the local account store; any other value
				// selects the named domain.
				using (PrincipalContext principalContext = userDomain == "." || string.Equals(userDomain, Environment.MachineName, StringComparison.CurrentCultureIgnoreCase) 
					? new PrincipalContext(ContextType.Machine)
					: new PrincipalContext(ContextType.Domain, userDomain))
				{
					using (UserPrincipal found = UserPrincipal.FindByIdentity(principalContext, IdentityType.SamAccountName, user))
					{
						if (found != null)
						{
							if (Logger.IsDebugEnabled)
							{
								Logger.Debug($"{nameof(GetWindowsIdentity)}: returning '{found.UserPrincipalName}' (request username '{userName}').");
							}

							// The identity is built from the user principal name the search
							// returned, not from the name that was passed in.
							return new WindowsIdentity(found.UserPrincipalName);
						}
					}
				}

		        // Reached when the search finds nothing. This case and any exception both end in
		        // the same error log and a null result.
		        message = "Not found.";
            }
            catch (Exception ex1)
	        {
		        message = ex1.Message;
	        }

            Logger.Error($"{nameof(GetWindowsIdentity)}: Unable to get {nameof(WindowsIdentity)} for '{userName}'. {message}");
            return null;
        }

        public static void UpdateGroupSidCacheForUser(WindowsIdentity windowsIdentity)
        {
            if (windowsIdentity == null)
            {
                return;
            }

            IGroupSecurityIdentifierCacheManager sidCache = NordatoServiceLocator.Instance.GetService<IGroupSecurityIdentifierCacheManager>();

            if (sidCache == null)
            {
                return;
            }

            try
            {
                // Cache the key and value for the group name so that we don't have to look it up in AD next time
                foreach (IdentityReference identityReference in windowsIdentity.Groups)
                {
                    // Each group SID is translated to its account name, which becomes the cache
                    // key. The cache is written only when the stored value is missing or differs
                    // ignoring case.
                    string translatedGroupname = identityReference.Translate(typeof(NTAccount)).Value;
                    string cachedSidValue = sidCache.GetGroupSidValue(translatedGroupname);
                    if (string.IsNullOrEmpty(cachedSidValue) || !cachedSidValue.Equals(identityReference.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        sidCache.StoreGroupSidValue(translatedGroupname, identityReference.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // A throw stops the loop, so groups after the failing one are not cached on this
                // call. The failure is logged only at debug level.
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug($"Failed to cache group security identifiers for user {windowsIdentity.Name}. {ex.Message}");
                }
            }
        }
    }
}

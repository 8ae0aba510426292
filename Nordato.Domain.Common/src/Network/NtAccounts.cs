/*
 * Looks up the local names of two built-in Windows accounts from their SID strings and caches each
 * name after the first successful lookup. Both properties go through GetUserNameFromSid. When the
 * lookup throws, they log a warning and return a fixed NT AUTHORITY name instead.
 */
namespace Nordato.Domain.Common.Network
{
    using log4net;
    using System;
    using System.Security.Principal;

    public static class NtAccounts
    {
        /// <summary>
        /// These SID strings are passed to GetUserNameFromSid. A malformed value makes the
        /// SecurityIdentifier constructor throw, and the properties turn that into their fallback
        /// name.
        /// </summary>
        private const string NetworkServiceSid = "S-1-5-20";
        private const string SystemSid = "S-1-5-18";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(NtAccounts));

        /// <summary>
        /// The cache fields are filled only after a successful lookup. A failure leaves them empty,
        /// so the fallback is never cached and each later read tries the lookup again.
        /// </summary>
        private static string _networkService;
        private static string _system;

        public static string NetworkService
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_networkService))
                    {
                        _networkService = GetUserNameFromSid(NetworkServiceSid);
                    }

                    return _networkService;
                }
                catch (Exception ex)
                {
                    Logger.Warn("Failed to get the Network Service account name from Sid, defaulting to NT AUTHORITY\\NETWORK SERVICE", ex);
                    return @"NT AUTHORITY\NETWORK SERVICE";
                }
            }
        }

        public static string System
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_system))
                    {
                        _system = GetUserNameFromSid(SystemSid);
                    }

                    return _system;
                }
                catch (Exception ex)
                {
                    Logger.Warn("Failed to get the System account name from Sid, defaulting to NT AUTHORITY\\SYSTEM", ex);
                    return @"NT AUTHORITY\SYSTEM";
                }
            }
        }

        public static string GetUserNameFromSid(string sid)
        {
            var securityIdentifier = new SecurityIdentifier(sid);
            if (securityIdentifier == null)
                throw new Exception("Could not create SecurityIdentifier object from sid" + sid);

            // Translate asks Windows to map the SID to an account name in DOMAIN\name form. A SID
            // it cannot map throws rather than returning null, so failures reach the callers'
            // catch blocks.
            var identityReference = securityIdentifier.Translate(typeof(NTAccount));
            if (identityReference == null)
                throw new Exception("Could not Translate SecurityIdentifier object to NTAccount from sid" + sid);

            return identityReference.Value;
        }
    }
}

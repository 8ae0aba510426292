using System;
using System.Collections.Generic;
using System.Security.Principal;
using log4net;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Helper methods used to access the active directory.
    /// </summary>
    public static class ActiveDirectoryHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryHelper));

        /// <summary>
        /// Gets the SID.
        /// </summary>
        /// <param name="userOrGroupName">Name of the user or group.</param>
        /// <returns></returns>
        public static SecurityIdentifier GetSid(string userOrGroupName)
        {
            // Translate throws IdentityNotMappedException when the name cannot be resolved, so
            // callers that must not throw use GetSidStringSafe.
            return (SecurityIdentifier)new NTAccount(userOrGroupName).Translate(typeof(SecurityIdentifier));
        }

        /// <summary>
        /// Gets the SID as safe string.
        /// </summary>
        /// <param name="userOrGroupName">Name of the user or group.</param>
        /// <returns></returns>
        public static string GetSidStringSafe(string userOrGroupName)
        {
            // Any lookup failure is logged and turned into an empty string, so callers test for
            // empty rather than catching.
            try
            {
                return GetSid(userOrGroupName).Value;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception: GetSid: " + ex.GetType().FullName + " ==> Message " + ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the default group attributes.
        /// </summary>
        /// <value>
        /// The default group attributes.
        /// </value>
        public static string[] DefaultGroupAttributes
        {
            // A new array is built on each read, so a caller that changes its copy does not affect
            // others.
            get { return new string[] { "sAMAccountName", "objectSid", "memberOf", "primaryGroupID" }; }
        }

        /// <summary>
        /// Create ActiveDirectoryUser account
        /// </summary>
        /// <param name="accountName"></param>
        /// <returns></returns>
        public static ActiveDirectoryUser GetAccountStringsFromSamName(string accountName)
        {
            string userName; 
            string domainName = string.Empty;

            if (accountName.Contains("\\"))
            {
                String[] accountDetail = accountName.Split(new char[] { '\\' });
                domainName = accountDetail[0];
                userName = accountDetail[1];
            }
            else if (accountName.Contains("@"))
            {
                String[] accountDetail = accountName.Split(new char[] { '@' });
                domainName = accountDetail[1];
                userName = accountDetail[0];
            }
            else
            {
                userName = accountName;
            }

            return new ActiveDirectoryUser { DomainName = domainName, UserName = userName };
        }
 

        /// <summary>
        /// Gets the name of the SAM group.
        /// </summary>
        /// <param name="objectSid">The object sid.</param>
        /// <param name="commonName">The CN of the group.</param>
        /// <returns></returns>
        public static string GetSamGroupName(byte[] objectSid, string commonName)
        {
            string samAccoutName = string.Empty;

            // An empty array, which GetObjectSid returns when the attribute is missing, skips
            // translation and yields an empty string. Only an unmapped SID is caught; other
            // exceptions reach the caller.
            if (objectSid.Length > 0)
            {
                SecurityIdentifier accountSid = new SecurityIdentifier(objectSid, 0);

                try
                {
                    samAccoutName = accountSid.Translate(typeof(NTAccount)).ToString();
                }
                catch (IdentityNotMappedException)
                {
                    Logger.DebugFormat("No account mapped to the SID: {0} for Group: {1}.", accountSid.Value, commonName);
                }
            }

            return samAccoutName;
        }

        /// <summary>
        /// Parses for common name.
        /// </summary>
        /// <param name="distinguishedName">Name of the distinguished.</param>
        /// <returns></returns>
        public static string ParseForCommonName(string distinguishedName)
        {
            // Find returns the leftmost CN pair; if there is none it returns a default pair, whose
            // Value is null.
            return ParseDistinguishedName(distinguishedName).Find(key => key.Key == "CN").Value;
        }

        /// <summary>
        /// Parses the distinguished name.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        internal static List<KeyValuePair<string, string>> ParseDistinguishedName(string input)
        {
            // Keys are limited to 50 characters and values to 200; a longer part runs past its
            // buffer and throws IndexOutOfRangeException.
            int cIndex = 0;
            int iIndex = 0;
            int namePairIndex = 0;
            char[] keyBuffer = new char[50];
            char[] valueBuffer = new char[200];
            bool isKey = true;
            List<KeyValuePair<string, string>> map = new List<KeyValuePair<string, string>>();


            while (cIndex < input.Length)
            {
                char c = input[cIndex++];

                switch (c)
                {
                    // Every '=' only switches to value mode, so a second '=' inside a value is not
                    // copied.
                    case '=':
                        isKey = false;
                        break;

                    // A comma closes the current pair. "CN=Admins,OU=Groups,DC=corp" yields (CN,
                    // Admins) and (OU, Groups) here, and the last pair is added after the loop. A
                    // space after a comma becomes part of the next key.
                    case ',':
                        isKey = true;
                        var key = new string(keyBuffer).Substring(0, iIndex);
                        var value = new string(valueBuffer).Substring(0, namePairIndex);
                        map.Add(new KeyValuePair<string, string>(key, value));
                        iIndex = 0;
                        namePairIndex = 0;
                        break;

                    // The backslash and the character after it are copied unchanged into the
                    // value, so "Smith\, Ann" stays one value and the escaped comma does not split
                    // it.
                    case '\\':
                        valueBuffer[namePairIndex++] = c;
                        valueBuffer[namePairIndex++] = input[cIndex++];
                        break;

                    default:
                        if (isKey)
                        {
                            keyBuffer[iIndex++] = c;
                        }
                        else
                        {
                            valueBuffer[namePairIndex++] = c;
                        }
                        break;
                }
            }

            // The last pair has no trailing comma, so it is added here. Empty input yields a
            // single pair with an empty key and an empty value.
            var tempKey = new string(keyBuffer).Substring(0, iIndex);
            var tempValue = new string(valueBuffer).Substring(0, namePairIndex);
            map.Add(new KeyValuePair<string, string>(tempKey, tempValue));

            return map;
        }   
    }}

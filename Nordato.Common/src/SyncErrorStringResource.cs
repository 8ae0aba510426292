/*
 * Maps each SyncErrorCode to a fixed message through a static dictionary that is built once for
 * the type. GetErrorString returns the mapped text, or an empty string for codes not in the table.
 * NoError also maps to an empty string, so the returned text can't tell those two cases apart.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Common
{
    /// <summary>
    /// This is a helper class for getting strings
    /// related to ErrorCodes
    /// </summary>
    public class SyncErrorStringResource
    {
        /// <summary>
        /// The collection initializer calls Add for each entry, so a repeated key would throw while
        /// the type is initializing.
        /// </summary>
        private static readonly Dictionary<SyncErrorCode, string> ErrorStringDictionary =
            new Dictionary<SyncErrorCode, string>
            {
                {SyncErrorCode.UnknownError, "Unknown Error"},
                {SyncErrorCode.NoError, ""},
                {SyncErrorCode.NoConfig, "No configuration found"},
                {SyncErrorCode.InvalidAc, "Configuration published from invalid Administration Console"},
                {SyncErrorCode.TcpgThumbprintMismatch, "TCPG thumbprint mismatch"},
                {SyncErrorCode.VersionMismatch, "TCPG schema version mismatch"},
                {SyncErrorCode.CopyFailure, "TCPG could not be copied" },
                {SyncErrorCode.ExistingTcpgThumbprintMismatch, "TCPG content does not match thumbprint"},
                {SyncErrorCode.InvalidUri, "URI is invalid" },
                {SyncErrorCode.ExpiredLicense, "License is expired" },
                {SyncErrorCode.EmailIdFailure, "Failed to get an email address for user" },
                {SyncErrorCode.OfficeLangIdFailure, "Failed to get Office language ID" },
                {SyncErrorCode.DownloadFailure, "Failed to download TCPG" },
                {SyncErrorCode.RenameFailure, "Could not rename NORDATO.new.tcpg. Check file permissions" },
                {SyncErrorCode.InvalidTcpg, "TCPG is invalid" },
                {SyncErrorCode.ServiceConnectFailure, "Unable to connect to Enterprise Client Service" },
                {SyncErrorCode.DisabledByConfig, "Product disabled by configuration" },
                {SyncErrorCode.UnlicensedProduct, "No License found for the product" },
            };

        /// <summary>
        /// Protected, so only derived types can create an instance; every other member here is
        /// static.
        /// </summary>
        protected SyncErrorStringResource()
        {

        }

        /// <summary>
        /// Static, so one value is shared across the process. GetErrorString takes its code as an
        /// argument and does not read this property.
        /// </summary>
        public static SyncErrorCode SyncErrorCodeValue { get; set; }

        public static string GetErrorString(SyncErrorCode errorCode)
        {
            if (ErrorStringDictionary.TryGetValue(errorCode, out var retVal))
            {
                return retVal;
            }

            return string.Empty;
        }
    }
}

using log4net;
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Nordato.Common
{
    /// <summary>
    /// Decides whether a source file must be fetched again by comparing its current path, UTC
    /// last-modified time and size with a stored id, and downloads it. Instances are not shared;
    /// each check overwrites the Source* properties.
    /// </summary>
    public class FileDownloadHelper
    {
        private static readonly ILog Logger = log4net.LogManager.GetLogger(typeof(FileDownloadHelper));
        public string DownloadedUniqueId { get; private set; } = "";
        public string LastUpdateDate { get; set; } = "";
        public Uri SourceFileUri { get; set; }
        public string UserAgent { get; set; } = "Nordato.Common.FileDownloadHelper";
        public long SourceFileSize { get; private set; }
        public DateTime? SourceFileLastModifiedDate { get; private set; }
        /// <summary>
        /// Formats as ISO 8601 UTC with milliseconds, so a stamp of 2020-01-02 03:04:05.006 yields
        /// "2020-01-02T03:04:05.006Z". Empty when no date is known.
        /// </summary>
        public string SourceFileLastModified
        {
            get
            {
                try
                {
                    return SourceFileLastModifiedDate.HasValue ? SourceFileLastModifiedDate.Value.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss.fff'Z'", CultureInfo.InvariantCulture) : "";
                }
                catch (Exception)
                {
                    // We really don't care if this fails. It's optional.
                }
                return "";
            }
        }

        /// <summary>
        /// Returns true when the file should be downloaded. The id is refreshed only on true, so
        /// store DownloadedUniqueId after a successful download and pass it back next time.
        /// </summary>
        public bool VerifyDownloadRequest(string lastDownloadedUniqueId = "")
        {
            if (SourceFileUri == null)
            {
                return false;
            }

            bool isDownloadNeeded = false;

            bool fileFound = false;

            // Each probe fills SourceFileLastModifiedDate and SourceFileSize, and reports a file
            // as found only when its size is above zero.
            if (SourceFileUri.Scheme == Uri.UriSchemeFile)
            {
                fileFound = GetLocalFileInfo();
            }
            else if (SourceFileUri.Scheme == Uri.UriSchemeFtp)
            {
                fileFound = GetFtpFileInfo();
            }
            else if (SourceFileUri.Scheme == Uri.UriSchemeHttp || SourceFileUri.Scheme == Uri.UriSchemeHttps)
            {
                fileFound = GetWebFileInfo();
            }
            else
            {
                // Unsupported schemes, such as mailto, set the shared error code and stop here
                // without probing.
                SyncErrorStringResource.SyncErrorCodeValue = SyncErrorCode.InvalidUri;
                Logger.Error($"Uri scheme {SourceFileUri.Scheme} not supported: '{SourceFileUri}'");
                return false;
            }

            // check to see if file was found or try a different method
            if (!fileFound)
            {
                Logger.Warn($"Unable to locate '{SourceFileUri}'. Can't download.");
                return false;
            }

            // Without a date the stored id cannot be compared, so a download is forced.
            if (!SourceFileLastModifiedDate.HasValue)
            {
                Logger.Warn($"Unable to obtain LastModified date from '{SourceFileUri}'. Downloading anyway.");
                isDownloadNeeded = true; // we couldn't determine if it has changed, so just return true to be safe
            }

            // An empty or missing previous id also forces a download, and so does a missing date,
            // through the else branch.
            if (!isDownloadNeeded && !string.IsNullOrEmpty(lastDownloadedUniqueId))
            {
                isDownloadNeeded = DetermineIfDownloadRequired(lastDownloadedUniqueId);
            }
            else
            {
                // if no last downloaded unique id was provided, always return true
                isDownloadNeeded = true;
            }
            if (isDownloadNeeded)
            {
                DownloadedUniqueId = $"{SourceFileUri}@{SourceFileLastModified}[{SourceFileSize}]";
            }
            else
            {
                Logger.Debug("File on server matches last downloaded file, nothing to download.");
            }

            return isDownloadNeeded;
        }

        /// <summary>
        /// Returns true if the path, the date text or the size differs from the stored id, and also
        /// when the id cannot be parsed.
        /// </summary>
        private bool DetermineIfDownloadRequired(string lastDownloadedUniqueId)
        {
            // figure out if file is different than last time
            // last download info was stored as "[path]@[date][size]"
            try
            {
                // parse out last-download info
                const string pattern = "(?<path>.+)@(?<date>.+)\\[(?<size>\\d+)\\]";
                // The greedy path group runs to the last '@' before the date, so an '@' inside the
                // URI stays in the path. A string that does not match leaves the size group empty,
                // Convert.ToInt64 throws, and the catch asks for a download.
                var r = new Regex(pattern);
                var m = r.Match(lastDownloadedUniqueId);

                string lastDownloadPath = m.Groups["path"].Value;
                string lastDownloadDate = m.Groups["date"].Value;
                long lastDownloadSize = Convert.ToInt64(m.Groups["size"].Value);

                // check all three criteria and return true if *any* mismatch
                if (!lastDownloadPath.Equals(SourceFileUri.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    !lastDownloadDate.Equals(SourceFileLastModified, StringComparison.OrdinalIgnoreCase) ||
                    lastDownloadSize != SourceFileSize)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // something in the parsing to get the last-download info failed
                // wipe that out and download it again for safety
                // it's better to download it again to be safe than to accidentally keep an out-dated file
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the same User-Agent as the probe along with Windows credentials. Any failure
        /// throws to the caller; false is never returned.
        /// </summary>
        public bool DownloadFile(string destinationFilePath)
        {
            bool isFileDownloaded = false;

            using (WebClient webClient = new WebClient())
            {
                webClient.Headers["User-Agent"] = UserAgent;
                webClient.Headers["Accept"] = "*/*";
                webClient.UseDefaultCredentials = true;
                webClient.DownloadFile(SourceFileUri, destinationFilePath);
                Logger.Debug($"Downloaded file {SourceFileUri} to {destinationFilePath}");
                isFileDownloaded = true;
            }
            return isFileDownloaded;
        }

        /// <summary>
        /// Returns false when the path is missing, unreadable or empty.
        /// </summary>
        private bool GetLocalFileInfo()
        {
            try
            {
                // if this isn't a file on the local system, don't try local method
                if (System.IO.File.Exists(SourceFileUri.LocalPath))
                {
                    // get file info from file system
                    var fileInfo = new System.IO.FileInfo(SourceFileUri.LocalPath);
                    SourceFileLastModifiedDate = fileInfo.LastWriteTimeUtc;
                    SourceFileSize = fileInfo.Length;

                    // A zero-length file counts as not found, which matches the rule used by the
                    // other probes.
                    return SourceFileSize > 0;
                }
            }
            catch (Exception)
            {
                // file doesn't exist or something else is wrong with accessing this file
            }

            return false;
        }

        /// <summary>
        /// Runs two separate FTP commands with anonymous login: MDTM for the date, then SIZE for
        /// the length. Both must succeed.
        /// </summary>
        private bool GetFtpFileInfo()
        {
            try
            {
                // use the FTP "last modified date" method
                var dateRequest = (FtpWebRequest)WebRequest.Create(SourceFileUri);
                dateRequest.Credentials = new NetworkCredential("anonymous", "guest");
                dateRequest.Method = "MDTM";
                dateRequest.KeepAlive = true; // required by most (all?) FTP servers

                // this will throw a WebException if the file doesn't exist or server rejects this request
                using (var response = (FtpWebResponse)dateRequest.GetResponse())
                {
                    // Normalised to UTC so the stored id does not depend on the local time zone.
                    SourceFileLastModifiedDate = response.LastModified.ToUniversalTime();
                    response.Close();
                }
                // use the FTP "file size" method
                var sizeRequest = (FtpWebRequest)WebRequest.Create(SourceFileUri);
                sizeRequest.Credentials = new NetworkCredential("anonymous", "guest");
                sizeRequest.Method = "SIZE";

                // this will throw a WebException if the file doesn't exist or server rejects this request
                using (var response = (FtpWebResponse)sizeRequest.GetResponse())
                {
                    SourceFileSize = response.ContentLength;
                    response.Close();
                    // The server may not report a length, in which case ContentLength is -1. That
                    // fails this check, as does a size of 0.
                    return SourceFileSize > 0;
                }
            }
            catch (Exception)
            {
                // bad request or invalid protocol for this method
            }
            return false;
        }

        /// <summary>
        /// Sends a HEAD request with a short timeout so that no body is fetched. Only WebException
        /// is caught; other exceptions reach the caller.
        /// </summary>
        private bool GetWebFileInfo()
        {
            HttpWebResponse response = null;
            try
            {
                // first try the HEAD method
                var webRequest = (HttpWebRequest)WebRequest.Create(SourceFileUri);
                webRequest.Method = "HEAD";
                webRequest.UseDefaultCredentials = true;
                webRequest.CookieContainer = new CookieContainer();
                webRequest.Timeout = 5000; // 5 seconds must be enough time to hit a known URL or source
                webRequest.ReadWriteTimeout = 5000; // 5 seconds must be enough time to hit a known URL or source
                webRequest.UserAgent = UserAgent;
                webRequest.Accept = "*/*";
                webRequest.AllowAutoRedirect = true;

                // Update security protocol to TLS1.2 prior to any use of HTTPS - required due to the recent weakness-related retirement of SSL and TLS 1.0 (and required since
                // FollowTCD utilizes the .NET 4.0 Framework, even though TLS 1.2 issue will be resolved by now - FollowTCD has it's own bootstrapper) 
                if (SourceFileUri.Scheme == Uri.UriSchemeHttps)
                {
                    // This assignment changes the protocol setting for the whole process, not just
                    // this request.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
                }

                response = (HttpWebResponse)webRequest.GetResponse();
                SourceFileLastModifiedDate = response.LastModified.ToUniversalTime();
                // Servers that omit Content-Length report -1 here, so the file counts as not
                // found.
                SourceFileSize = response.ContentLength;
                response.Close();

                return SourceFileSize > 0;
            }
            catch (WebException ex)
            {
                // exception is normal if host doesn't support "HEAD" method
                SyncErrorStringResource.SyncErrorCodeValue = SyncErrorCode.InvalidUri;
                // Every failed web probe, including a plain 404, sets the shared error code to
                // InvalidUri.
                Logger.Info($"Unable to download '{SourceFileUri}'. {ex.Message}");
            }
            finally
            {
                response?.Dispose();
            }

            return false;
        }
    }
}

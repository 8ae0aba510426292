using System;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace Nordato.Configuration.PackageManager
{
    /// <summary>
    /// Reads the content of a signed package: everything but its signature and certificate entries.
    /// </summary>
    public static class NordatoSignedPackageReader
    {
        /// <summary>
        /// Writes each content entry of the package, in ordinal name order, into the stream, so that
        /// the signer and the verifier hash the same bytes. The version names the package format
        /// ("1.7": content entries lie flat beside the signature and certificate).
        /// </summary>
        public static void ReadContent(Stream dataStream, string version, string signatureEntryName, string certificateEntryName, string packagePath)
        {
            using (ZipFile zipFile = ZipFile.Read(packagePath))
            {
                foreach (ZipEntry entry in zipFile.Entries
                    .Where(e => !e.IsDirectory
                                && !string.Equals(e.FileName, signatureEntryName, StringComparison.OrdinalIgnoreCase)
                                && !string.Equals(e.FileName, certificateEntryName, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(e => e.FileName, StringComparer.Ordinal))
                {
                    entry.Extract(dataStream);
                }
            }
        }
    }
}

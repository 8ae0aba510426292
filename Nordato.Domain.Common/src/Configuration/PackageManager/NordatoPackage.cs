using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zip;

namespace Nordato.Configuration.PackageManager
{
    /// <summary>
    /// A configuration package: a zip file of named text entries, held in memory between Open and
    /// Save. On save the package stores the licence token it was saved with and a signature over
    /// every other entry, keyed by that token.
    /// </summary>
    public class NordatoPackage : IDisposable
    {
        /// <summary>
        /// Joins the parts of an entry name, for example the version and the entity type.
        /// </summary>
        public const string SeparatorCharacter = "_";

        /// <summary>
        /// The package manager's built-in licence token. Its value is not part of this repository and
        /// none is made up here, so a package saved with it is never taken as signed by the admin tool.
        /// </summary>
        public static readonly string DefaultLicenseToken = string.Empty;

        private const string LicenseName = "License";

        private const string SignatureName = "Signature";

        private static readonly Encoding TextEncoding = new UTF8Encoding(false);

        private readonly string version;

        private readonly SortedDictionary<string, string> entries = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public NordatoPackage(string version)
        {
            this.version = version;
        }

        private string LicenseEntryName => this.version + SeparatorCharacter + LicenseName;

        private string SignatureEntryName => this.version + SeparatorCharacter + SignatureName;

        /// <summary>
        /// Reads the package at the path; a missing file starts an empty package.
        /// </summary>
        public PackageHandlingResult Open(string packagePath)
        {
            this.entries.Clear();
            if (!File.Exists(packagePath))
            {
                return PackageHandlingResult.Created;
            }

            try
            {
                using (ZipFile zipFile = ZipFile.Read(packagePath))
                {
                    foreach (ZipEntry entry in zipFile.Entries)
                    {
                        using (var stream = new MemoryStream())
                        {
                            entry.Extract(stream);
                            this.entries[entry.FileName] = TextEncoding.GetString(stream.ToArray());
                        }
                    }
                }

                return PackageHandlingResult.Success;
            }
            catch (Exception)
            {
                this.entries.Clear();
                return PackageHandlingResult.Failure;
            }
        }

        /// <summary>
        /// Whether the package holds an entry by that name.
        /// </summary>
        public bool AnItem(string entryName)
        {
            return this.entries.ContainsKey(entryName);
        }

        /// <summary>
        /// Reads an entry's text; false and null when there is no such entry.
        /// </summary>
        public bool Read(string entryName, out string data)
        {
            return this.entries.TryGetValue(entryName, out data);
        }

        /// <summary>
        /// Adds the entry, or replaces one by that name; gives back the entry name.
        /// </summary>
        public string AddEntry(string entryName, string data)
        {
            this.entries[entryName] = data ?? string.Empty;
            return entryName;
        }

        public void RemoveEntry(string entryName)
        {
            this.entries.Remove(entryName);
        }

        /// <summary>
        /// Writes the package to the path with the licence token and the signature made with it.
        /// </summary>
        public PackageHandlingResult Save(string packagePath, string license)
        {
            this.RemoveEntry(this.LicenseEntryName);
            this.RemoveEntry(this.SignatureEntryName);
            this.AddEntry(this.LicenseEntryName, license);
            this.AddEntry(this.SignatureEntryName, this.ComputeSignature(license));

            try
            {
                using (var zipFile = new ZipFile())
                {
                    foreach (var entry in this.entries)
                    {
                        zipFile.AddEntry(entry.Key, TextEncoding.GetBytes(entry.Value));
                    }

                    zipFile.Save(packagePath);
                }

                return PackageHandlingResult.Success;
            }
            catch (Exception)
            {
                return PackageHandlingResult.Failure;
            }
        }

        /// <summary>
        /// True when the package was signed by the admin tool for one of the server setups: its
        /// signature matches its content under its licence token, the token is not the built-in one,
        /// and the token names one of the given server setup ids (separated by ',', ';', '|' or blanks).
        /// </summary>
        public bool ValidatePackage(string serverSetupIds)
        {
            string license;
            string signature;
            if (!this.Read(this.LicenseEntryName, out license) || !this.Read(this.SignatureEntryName, out signature))
            {
                return false;
            }

            if (string.IsNullOrEmpty(license) || license == DefaultLicenseToken
                || signature != this.ComputeSignature(license))
            {
                return false;
            }

            return (serverSetupIds ?? string.Empty)
                .Split(new[] { ',', ';', '|', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(id => license.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public void Dispose()
        {
            this.entries.Clear();
        }

        /// <summary>
        /// HMAC-SHA256, keyed by the licence token, over each entry's name and text in ordinal name
        /// order, the signature entry left out.
        /// </summary>
        private string ComputeSignature(string license)
        {
            using (var hmac = new HMACSHA256(TextEncoding.GetBytes(license ?? string.Empty)))
            using (var content = new MemoryStream())
            {
                foreach (var entry in this.entries
                    .Where(e => !string.Equals(e.Key, this.SignatureEntryName, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(e => e.Key, StringComparer.Ordinal))
                {
                    byte[] bytes = TextEncoding.GetBytes(entry.Key + "\n" + entry.Value + "\n");
                    content.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(hmac.ComputeHash(content.ToArray()));
            }
        }
    }
}

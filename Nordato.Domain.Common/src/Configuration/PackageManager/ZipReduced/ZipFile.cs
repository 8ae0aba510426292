using System;
using System.IO;
using Ionic.Zip;

namespace Nordato.Configuration.PackageManager.ZipReduced
{
    /// <summary>
    /// The package manager's zip file; hands each call on to DotNetZip.
    /// </summary>
    public class ZipFile : IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and disposed with it.
        /// </summary>
        private readonly Ionic.Zip.ZipFile zipFile;

        public ZipFile() : this(new Ionic.Zip.ZipFile())
        {
        }

        /// <summary>
        /// Private, so instances come only from the public constructor (a new empty archive) or
        /// from Read (an existing file).
        /// </summary>
        private ZipFile(Ionic.Zip.ZipFile zipFile)
        {
            this.zipFile = zipFile;
        }

        public ZipEntry this[string entryName] => this.zipFile[entryName];

        public static ZipFile Read(string zipPath)
        {
            return new ZipFile(Ionic.Zip.ZipFile.Read(zipPath));
        }

        /// <summary>
        /// DotNetZip adds the file, or replaces an entry of the same name, under
        /// directoryPathInArchive.
        /// </summary>
        public ZipEntry UpdateFile(string fileName, string directoryPathInArchive)
        {
            return this.zipFile.UpdateFile(fileName, directoryPathInArchive);
        }

        public ZipEntry AddEntry(string entryName, byte[] byteContent)
        {
            return this.zipFile.AddEntry(entryName, byteContent);
        }

        public bool ContainsEntry(string entryName)
        {
            return this.zipFile.ContainsEntry(entryName);
        }

        /// <summary>
        /// Additions and updates stay in memory until Save writes the archive to zipPath.
        /// </summary>
        public void Save(string zipPath)
        {
            this.zipFile.Save(zipPath);
        }

        public void Dispose()
        {
            this.zipFile.Dispose();
        }
    }
}

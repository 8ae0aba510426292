/*
 * Wraps a Uri as an IMetadataTarget and resolves every query through the URI's LocalPath on the
 * local file system. A directory target can be unfolded into one child target per file it
 * contains, and a file target opens a FileStream whose sharing depends on the requested access.
 */
using Nordato.Plugin.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Nordato.Metadata.SDK.Types
{
    public class MetadataUriTarget : IMetadataTarget
    {
        readonly Uri uri;

        public MetadataUriTarget(Uri uri)
        {

            this.uri = uri;
        }

        public string GetFileName()
        {
            return uri.LocalPath;
        }

        public string GetExtension()
        {
            // Lower-cased so that ".JPG" and ".jpg" compare equal.
            return Path.GetExtension(uri.LocalPath).ToLowerInvariant();
        }

        public bool IsLocal()
        {
            return uri.IsFile;
        }

        public bool IsFile()
        {
            return File.Exists(uri.LocalPath);
        }

        public bool IsDirectory()
        {
            return Directory.Exists(uri.LocalPath);
        }

        public IEnumerable<IMetadataTarget> UnfoldDirectory(bool recurseDirectory)
        {
            return Directory.GetFiles(uri.LocalPath, "*", recurseDirectory ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Select(x => new MetadataUriTarget(new Uri(x, UriKind.Absolute)));
        }

        public Stream CreateStream(FileAccess fileAccess)
        {
            // Read streams let others keep reading and writing (FileShare.ReadWrite), while write
            // access takes the file exclusively (FileShare.None); FileMode.Open throws if the file
            // is absent.
            return new FileStream(uri.LocalPath, FileMode.Open, fileAccess, fileAccess == FileAccess.Read ? FileShare.ReadWrite : FileShare.None);
        }
    }
}

/*
 * Wraps an already-open native file handle as a metadata target that always reports a single local
 * file. The name is resolved once at construction and cached. Each stream reuses the handle
 * without owning it, so disposing a stream leaves the handle open.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.IO;
using TMIPluginInterface;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Types
{
    public class MetadataFileHandleTarget : IMetadataTarget
    {
        private readonly IntPtr fileHandle;
        private readonly string fileName;

        public MetadataFileHandleTarget(IntPtr fileHandle)
        {
            this.fileHandle = fileHandle;
            this.fileName = FileInterop.GetFileNameFromHandle(this.fileHandle);
        }

        public string GetFileName()
        {
            return this.fileName;
        }

        public string GetExtension()
        {
            // The extension is lowercased, so "Report.PDF" gives ".pdf".
            return Path.GetExtension(this.fileName).ToLowerInvariant();
        }

        public bool IsLocal()
        {
            return true;
        }

        public bool IsFile()
        {
            return true;
        }

        public bool IsDirectory()
        {
            return false;
        }

        public IEnumerable<IMetadataTarget> UnfoldDirectory(bool recurseDirectory)
        {
            return new List<IMetadataTarget>();
        }

        public Stream CreateStream(FileAccess fileAccess)
        {
            var stream = new FileStream(new SafeFileHandle(this.fileHandle, false), fileAccess);
            // Streams share the handle's file position, so each one is rewound to the start.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
    }
}

/*
 * The file or directory that metadata is read from or written to, which may be local or not. It
 * opens as a stream, and a directory unfolds into child targets, recursively when asked.
 */
using System.Collections.Generic;
using System.IO;

namespace Nordato.Plugin.Interface
{
    public interface IMetadataTarget
    {
        string GetFileName();
        string GetExtension();

        bool IsLocal();
        bool IsFile();
        bool IsDirectory();
        IEnumerable<IMetadataTarget> UnfoldDirectory(bool recurseDirectory);

        Stream CreateStream(FileAccess fileAccess);
    }
}

/*
 * Opens an existing package or creates a new one on a stream, using container settings.
 */
using System.IO;

namespace Nordato.Plugin.Interface
{
    public interface IPackagingAdapter
    {
        IPackage Open(Stream stream, FileAccess access, IDataContainer data);
        IPackage Create(Stream stream, IDataContainer data);
    }
}

using System;
using System.IO;

namespace Nordato.Plugin.Interface
{
    /// <summary>
    /// Dispose releases the package; streams returned by entries must be closed separately.
    /// </summary>
    public interface IPackage : IDisposable
    {
        void Close();
        string[] Entries { get; }

        // After using the Stream, remeber to close it.
        Stream GetEntry(string entryName, FileAccess access);
        
        // After using the Stream, remeber to close it.
        Stream CreateEntry(string entryName);
        void DeleteEntry(string entryName);
    }
}

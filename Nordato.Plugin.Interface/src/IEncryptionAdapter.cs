/*
 * Stream-level encryption contract that wraps an existing stream. CryptoStreamMode gives the read
 * or write direction and IDataContainer supplies the settings.
 */
using System.IO;
using System.Security.Cryptography;

namespace Nordato.Plugin.Interface
{
    public interface IEncryptionAdapter
    {
        Stream CreateEncryptionStream(Stream stream, CryptoStreamMode mode, IDataContainer data);

        Stream CreateDecryptionStream(Stream stream, CryptoStreamMode mode, IDataContainer data);
    }
}

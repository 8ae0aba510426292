/*
 * Given a certificate thumbprint, returns an RSA private-key provider or the exported public key
 * as bytes.
 */
using System.Security.Cryptography;

namespace Nordato.Domain.Common.Security
{
    public interface IRsaCryptoKeyProvider
    {
        RSACryptoServiceProvider GetPrivateKeyProvider(string thumbprint);

        byte[] ExportPublicKey(string thumbprint);
    }
}

/*
 * Returns an RSA public-key provider, given a package path and a collection of thumbprints.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Nordato.Domain.Common.Security
{
    public interface IRsaPublicKeyProvider
    {
        RSACryptoServiceProvider GetPublicKeyProvider(string packagePath, ICollection<string> thumbprints);
    }
}

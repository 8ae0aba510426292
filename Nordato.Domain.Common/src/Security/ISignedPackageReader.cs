/*
 * Reads the signature and certificate bytes from a signed package path, and reads its content
 * using a supplied stream.
 */
using System.IO;

namespace Nordato.Domain.Common.Security
{
    public interface ISignedPackageReader
    {
        byte[] ReadSignature(string signedPackagePath);
        byte[] ReadCertificate(string signedPackagePath);
        void ReadContent(Stream dataStream, string packagePath);
    }
}

/*
 * Adds a signature, a certificate or a content file to a signed package; each call reports success
 * as a bool.
 */
namespace Nordato.Domain.Common.Security
{
    public interface ISignedPackageWriter
    {
        bool AddSignature(byte[] signature, string signedPackagePath);
        bool AddCertificate(byte[] certificate, string signedPackagePath);
        bool AddContent(string contentPath, string signedPackagePath);
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Ionic.Zip;
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Common.Security;
using Nordato.Domain.Types.Api;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    public class PackageDataProviderTests
    {
        private static readonly Guid SetupId = Guid.NewGuid();

        /// <summary>
        /// Writes a package the way the admin side does: a licence entry naming the server setup,
        /// then the entities, all saved on dispose.
        /// </summary>
        private static string WritePackage(bool useBuiltInKey)
        {
            var path = TestData.NewPath("setup.tcpg");
            // Entities are only written when the provider is disposed, so the file is complete
            // only after this block.
            using (var provider = new NordatoPackageDataProvider(path, true, useBuiltInKey))
            {
                // With the built-in key no licence entry is written, and the admin-signature test
                // relies on that package failing.
                if (!useBuiltInKey)
                {
                    Assert.True(provider.SaveEntities(new List<string> { "ServerSetup " + SetupId }, "License"));
                }

                // The later ServerSetup save replaces this one: only srv-1 and srv-2 are read
                // back.
                Assert.True(provider.SaveEntities(new List<ServerSetup> { new ServerSetup(SetupId, "old", DateTime.MinValue, "0") }));
                Assert.True(provider.SaveEntities(new List<ServerSetup>
                {
                    new ServerSetup(SetupId, "srv-1", new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), "4.5"),
                    new ServerSetup(Guid.NewGuid(), "srv-2", new DateTime(2021, 6, 7, 0, 0, 0, DateTimeKind.Utc), "4.6")
                }));
            }

            return path;
        }

        [Fact]
        public void SavedEntitiesAreReadBackFromThePackage()
        {
            var path = WritePackage(false);

            // Only the file name is passed. It is resolved in the DataDirectory that TestData
            // sets.
            using (var setups = new ServerSetupDataProvider(Path.GetFileName(path)))
            {
                var read = setups.GetAllServerSetups();
                Assert.Equal(new[] { "srv-1", "srv-2" }, read.Select(s => s.ServerName));
                Assert.Equal(SetupId, read[0].ServerSetupId);
                Assert.Equal("4.5", read[0].ServicesVersion);
            }

            using (var provider = new NordatoPackageDataProvider(Path.GetFileName(path)))
            {
                // A missing entry gives an empty list and a missing JSON part gives null, neither
                // throwing.
                Assert.Empty(provider.GetEntities<string>("NoSuchEntry"));
                Assert.Null(provider.GetJsonPart(Guid.NewGuid(), 5));
            }
        }

        [Fact]
        public void AdminSignatureNeedsTheSetupsLicenceAndUntouchedContent()
        {
            var path = WritePackage(false);

            // The signature binds the package to one setup id. Another id, a built-in-key package
            // and a missing file all give false.
            Assert.True(NordatoPackageDataProvider.HasAdminSignature(path, SetupId.ToString()));
            Assert.False(NordatoPackageDataProvider.HasAdminSignature(path, Guid.NewGuid().ToString()));
            Assert.False(NordatoPackageDataProvider.HasAdminSignature(WritePackage(true), SetupId.ToString()));
            Assert.False(NordatoPackageDataProvider.HasAdminSignature(TestData.NewPath("missing.tcpg"), SetupId.ToString()));

            // Rewriting one entity after the package was written must break the signature, even
            // though the licence entry is untouched.
            using (var zip = ZipFile.Read(path))
            {
                var entry = zip.EntryFileNames.Single(n => n.EndsWith("ServerSetup"));
                zip.UpdateEntry(entry, "{\"ServerSetupId\":\"" + Guid.NewGuid() + "\"}");
                zip.Save();
            }

            Assert.False(NordatoPackageDataProvider.HasAdminSignature(path, SetupId.ToString()));
        }

        [Fact]
        public void PackageWithoutLicenceCannotBeSaved()
        {
            // There is no using block because Dispose is where saving happens; without a licence
            // entry it throws ArgumentException.
            var provider = new NordatoPackageDataProvider(TestData.NewPath("nolicence.tcpg"), true);
            provider.SaveEntities(new List<string> { "x" }, "Anything");
            Assert.Throws<ArgumentException>(() => provider.Dispose());
        }
    }

    public class SignedPackageTests
    {
        /// <summary>Serves one test-made certificate and its key, as the LocalMachine store would.</summary>
        private sealed class TestKeyProvider : IRsaCryptoKeyProvider
        {
            /// <summary>
            /// The same key signs the certificate and is handed out as its private key, so
            /// signatures made with it verify against the certificate.
            /// </summary>
            private readonly RSACryptoServiceProvider key = new RSACryptoServiceProvider(1024);

            public TestKeyProvider()
            {
                // Mono has no CertificateRequest; its own builder makes the self-signed certificate.
                var builder = new Mono.Security.X509.X509CertificateBuilder(3)
                {
                    SerialNumber = Guid.NewGuid().ToByteArray(),
                    IssuerName = "CN=Nordato package test",
                    SubjectName = "CN=Nordato package test",
                    NotBefore = DateTime.UtcNow.AddDays(-1),
                    NotAfter = DateTime.UtcNow.AddDays(1),
                    SubjectPublicKey = key,
                    Hash = "SHA256"
                };
                Certificate = new X509Certificate2(builder.Sign(key));
            }

            public X509Certificate2 Certificate { get; }

            public RSACryptoServiceProvider GetPrivateKeyProvider(string thumbprint)
            {
                var provider = new RSACryptoServiceProvider();
                provider.ImportParameters(key.ExportParameters(true));
                // A copy carrying the private parameters is returned only for this certificate's
                // thumbprint; any other gives null.
                return thumbprint == Certificate.Thumbprint ? provider : null;
            }

            public byte[] ExportPublicKey(string thumbprint)
            {
                // The thumbprint is ignored and this certificate is always exported in DER form.
                return Certificate.Export(X509ContentType.Cert);
            }
        }

        /// <summary>
        /// One content file is packed first, then the zip is signed with the certificate that keys
        /// serves.
        /// </summary>
        private static string SignedPackage(TestKeyProvider keys, SignedPackageIO io)
        {
            var content = TestData.NewPath("config.xml");
            File.WriteAllText(content, "<config><label>Internal</label></config>");
            var package = TestData.NewPath("signed.zip");
            Assert.True(io.AddContent(content, package));
            Assert.True(new PackageSigner(keys, io, io).Sign(package, keys.Certificate.Thumbprint));
            return package;
        }

        [Fact]
        public void SignedPackageIsVerifiedAgainstItsCertificate()
        {
            var keys = new TestKeyProvider();
            var io = new SignedPackageIO();
            var package = SignedPackage(keys, io);
            var verifier = new SignedPackageVerifier(new RsaPublicKeyProvider(io), io);

            Assert.NotNull(io.ReadSignature(package));
            // The signer stores the certificate's raw bytes inside the package.
            Assert.Equal(keys.Certificate.RawData, io.ReadCertificate(package));
            // Verification passes only for a thumbprint in the allowed list. A different
            // certificate and a missing file both return false.
            Assert.True(verifier.Verify(package, new List<string> { keys.Certificate.Thumbprint }));
            Assert.False(verifier.Verify(package, new List<string> { new TestKeyProvider().Certificate.Thumbprint }));
            Assert.False(verifier.Verify(TestData.NewPath("absent.zip"), new List<string> { keys.Certificate.Thumbprint }));
        }

        [Fact]
        public void TamperedContentIsRefused()
        {
            var keys = new TestKeyProvider();
            var io = new SignedPackageIO();
            var package = SignedPackage(keys, io);

            var extra = TestData.NewPath("extra.xml");
            File.WriteAllText(extra, "<config><label>Public</label></config>");
            // Content added after signing must invalidate the signature.
            Assert.True(io.AddContent(extra, package));

            var verifier = new SignedPackageVerifier(new RsaPublicKeyProvider(io), io);
            Assert.False(verifier.Verify(package, new List<string> { keys.Certificate.Thumbprint }));
        }

        [Fact]
        public void SignatureIsAddedOnlyOnce()
        {
            var keys = new TestKeyProvider();
            var io = new SignedPackageIO();
            var package = SignedPackage(keys, io);

            // A second signature is refused, and the first one still verifies.
            Assert.False(io.AddSignature(new byte[] { 1, 2, 3 }, package));
            Assert.True(new SignedPackageVerifier(new RsaPublicKeyProvider(io), io).Verify(package, new List<string> { keys.Certificate.Thumbprint }));
        }
    }
}

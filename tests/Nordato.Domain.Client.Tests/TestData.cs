using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Nordato.Domain.Client.Tests
{
    /// <summary>
    /// One scratch folder per run, given to the package providers as the app domain's
    /// "DataDirectory", and a licence the product's key did not sign.
    /// </summary>
    internal static class TestData
    {
        public static readonly string Directory = Path.Combine(Path.GetTempPath(), "nordato-018-tests-" + Guid.NewGuid().ToString("N"));

        static TestData()
        {
            System.IO.Directory.CreateDirectory(Directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", Directory);
        }

        public static string NewPackageName()
        {
            return Guid.NewGuid().ToString("N") + ".package";
        }

        /// <summary>
        /// A licence in Rhino.Licensing's XML form, signed with a key made here, not the product's.
        /// </summary>
        public static string ForgedLicense()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<license id=\"" + Guid.NewGuid() + "\" expiration=\"2099-01-01T00:00:00.0000000\" type=\"Standard\"><name>Forger Ltd</name></license>");
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                var signed = new SignedXml(doc) { SigningKey = rsa };
                var reference = new Reference { Uri = string.Empty };
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.ComputeSignature();
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
            }

            return doc.OuterXml;
        }
    }
}

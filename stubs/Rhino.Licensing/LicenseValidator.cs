// Stand-in for Rhino.Licensing's LicenseValidator (the package is not served). Written from 007's LicenseHelper,
// the only caller: it reads a signed licence XML and checks its XML-DSig signature against the RSA public key
// (an <RSAKeyValue> XML string) it is given. Without a key nothing is authentic: every licence is refused.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Rhino.Licensing
{
    public enum LicenseType
    {
        None,
        Trial,
        Standard,
    }

    public class LicenseValidator
    {
        private readonly string publicKey;
        private readonly string license;
        private bool futureChecks = true;

        public LicenseValidator(string publicKey, string license)
        {
            this.publicKey = publicKey;
            this.license = license;
            LicenseAttributes = new Dictionary<string, string>();
        }

        public string Name { get; private set; }

        public Guid UserId { get; private set; }

        public DateTime ExpirationDate { get; private set; }

        public LicenseType LicenseType { get; private set; }

        public IDictionary<string, string> LicenseAttributes { get; private set; }

        /// <summary>Skips the check that the licence's validity has started (issue date not in the future).</summary>
        public void DisableFutureChecks()
        {
            futureChecks = false;
        }

        /// <summary>Throws unless the licence XML carries a signature that the public key verifies.</summary>
        public void AssertLicenseIsAuthentic()
        {
            if (string.IsNullOrEmpty(publicKey))
                throw new LicenseNotFoundException("No public key to verify the licence with.");
            if (string.IsNullOrEmpty(license))
                throw new LicenseNotFoundException("No licence was given.");

            var doc = new XmlDocument { PreserveWhitespace = true };
            try
            {
                doc.LoadXml(license);
            }
            catch (XmlException e)
            {
                throw new LicenseNotFoundException("The licence is not XML.", e);
            }

            var signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1)
                throw new LicenseNotFoundException("The licence is not signed.");

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                var signed = new SignedXml(doc);
                signed.LoadXml((XmlElement)signatures[0]);
                if (!signed.CheckSignature(rsa))
                    throw new LicenseNotFoundException("The licence signature does not match the public key.");
            }

            ReadLicense(doc.DocumentElement);
        }

        /// <summary>Throws unless the licence is authentic and has not expired.</summary>
        public void AssertValidLicense()
        {
            AssertLicenseIsAuthentic();
            if (DateTime.UtcNow > ExpirationDate)
                throw new LicenseExpiredException("The licence expired on " + ExpirationDate.ToString("o") + ".");
            if (futureChecks && LicenseAttributes.TryGetValue("issued", out var issued)
                && DateTime.TryParse(issued, null, System.Globalization.DateTimeStyles.RoundtripKind, out var from)
                && from > DateTime.UtcNow)
                throw new LicenseNotFoundException("The licence is not valid before " + issued + ".");
        }

        private void ReadLicense(XmlElement root)
        {
            LicenseAttributes.Clear();
            foreach (XmlAttribute attribute in root.Attributes)
                LicenseAttributes[attribute.Name] = attribute.Value;

            UserId = LicenseAttributes.TryGetValue("id", out var id) ? new Guid(id) : Guid.Empty;
            ExpirationDate = LicenseAttributes.TryGetValue("expiration", out var expiration)
                ? XmlConvert.ToDateTime(expiration, XmlDateTimeSerializationMode.Utc)
                : DateTime.MaxValue;
            LicenseType = LicenseAttributes.TryGetValue("type", out var type)
                ? (LicenseType)Enum.Parse(typeof(LicenseType), type, true)
                : LicenseType.None;
            Name = root["name"]?.InnerText;
        }
    }

    public class LicenseNotFoundException : Exception
    {
        public LicenseNotFoundException(string message) : base(message)
        {
        }

        public LicenseNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class LicenseExpiredException : Exception
    {
        public LicenseExpiredException(string message) : base(message)
        {
        }
    }
}

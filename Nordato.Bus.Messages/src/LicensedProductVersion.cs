/*
 * Pairs a product name with a version string for license messages and compares both parts for
 * equality.
 */
using System;

using Nordato.Bus;

namespace Nordato.Bus.Messages
{
    public class LicensedProductVersion : IEquatable<LicensedProductVersion>
    {
        protected LicensedProductVersion() { }

        public virtual string ProductName { get; set; }
        public virtual string Version { get; set; }

        public LicensedProductVersion(string productName, string version)
        {
            // Both arguments must be non-null and non-empty, but whitespace-only strings are
            // accepted.
            if (String.IsNullOrEmpty(productName))
            {
                throw new ArgumentNullException("productName");
            }

            if (String.IsNullOrEmpty(version))
            {
                throw new ArgumentNullException("version");
            }

            ProductName = productName;
            Version = version;
        }

        public bool Equals(LicensedProductVersion other)
        {
            // String == is ordinal, so "1.0" and "1.00", or names that differ only in casing,
            // count as different.
            if (this.ProductName == other.ProductName &&
                this.Version == other.Version)
            {
                return true;
            }
            return false;
        }
    }
}

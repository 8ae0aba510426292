/*
 * Tags code with a licensed product version, which is parsed from the version id string when the
 * attribute instance is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Nordato.Domain.Types.Properties;

namespace Nordato.Domain.Types.Licensing
{
    public class LicenseProductVersionAttribute : Attribute
    {
        public readonly Licensing.LicensedProductVersion LicensedProductVersion;

        public LicenseProductVersionAttribute(String versionId)
        {
            LicensedProductVersion = Licensing.LicensedProductVersion.Parse(versionId);
        }

    }

}

/*
 * Holds whether a license is required, true by default; each LicenseAvailable overload returns
 * true when its argument is non-null or LicenseRequired is true.
 */
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Licensing
{
    public class LicenseSettings
    {
        public LicenseSettings()
        {
            LicenseRequired = true;
        }

        public bool LicenseRequired { get; set; }

        public bool LicenseAvailable(License licenseDto)
        {
            return licenseDto != null || LicenseRequired;
        }

        public bool LicenseAvailable(BaseEntityObject licenseEntity)
        {
            return licenseEntity != null || LicenseRequired;
        }
    }
}

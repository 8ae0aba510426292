/*
 * Carries the authenticity and validity flags plus whichever license DTOs could be produced.
 */
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Licensing
{
    public class LicenseValidationResult
    {
        public bool IsValid { get; set; }
        public bool IsAuthentic { get; set; }

        public ILicense License { get; set; }
        public ILicenseSummary LicenseSummary { get; set; }
    }
}

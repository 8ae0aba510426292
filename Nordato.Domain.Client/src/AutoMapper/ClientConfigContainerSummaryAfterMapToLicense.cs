using AutoMapper;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Client.AutoMapper
{
    /// <summary>
    ///   Performs a post-mapping operation after converting a client ConfigContainer to a ConfigContainerSummary
    /// </summary>
    class ClientConfigContainerSummaryAfterMapToLicense : IMappingAction<ConfigContainer, ConfigContainerSummary>
    {
        public void Process(ConfigContainer source, ConfigContainerSummary destination)
        {
            // if there is a License create a License dto and set the license id too
            if (source != null && source.License != null)
            {
                // An existing summary is reused. With no source or no license, LicenseSummary is
                // left exactly as it was.
                if (destination.LicenseSummary == null)
                    destination.LicenseSummary = new Types.Licensing.LicenseSummary();

                // The parse runs before LicenseId is assigned, so the entity's LicenseId always
                // wins over any id in the contents.
                LicenseHelper.LicenseStringToDto(destination.LicenseSummary, source.License.Contents);

                destination.LicenseSummary.LicenseId = source.License.LicenseId;
            }
        }
    }
}

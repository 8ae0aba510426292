using AutoMapper;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Client.AutoMapper
{
    /// <summary>
    ///   Performs a post-mapping operation after converting a client ConfigContainer to a ClientConfigContainer
    /// </summary>
    class ClientConfigContainerAfterMapToLicense : IMappingAction<ConfigContainer, ClientConfigContainer>
    {
        public void Process(ConfigContainer source, ClientConfigContainer destination)
        {
            // if there is a License create a License dto and set the license id too
            if (source != null && source.License != null)
            {
                // An existing License on the destination is reused, so values already set on it
                // survive unless the license string overwrites them.
                if (destination.License == null)
                    destination.License = new Types.Licensing.License();

                // The license contents are parsed into the DTO first and LicenseId is set
                // afterwards, so an id coming from the string cannot replace the entity's key.
                LicenseHelper.LicenseStringToDto(destination.License, source.License.Contents);

                destination.License.LicenseId = source.License.LicenseId;
            }
        }
    }
}

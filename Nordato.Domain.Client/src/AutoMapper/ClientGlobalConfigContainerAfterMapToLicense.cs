using AutoMapper;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Api;
using GlobalConfigContainer = Nordato.Domain.Client.Entities.GlobalConfigContainer;

namespace Nordato.Domain.Client.AutoMapper
{
    /// <summary>
    ///   Performs a post-mapping operation after converting a client GlobalConfigContainer to a GlobalConfigContainer
    /// </summary>
    class ClientGlobalConfigContainerAfterMapToLicense :
        IMappingAction<GlobalConfigContainer, ClientGlobalConfigContainer>
    {
        public void Process(GlobalConfigContainer source, ClientGlobalConfigContainer destination)
        {
            // if there is a License create a License dto and set the license id too
            if (source != null && source.License != null)
            {
                // Reuses an existing License DTO. A null source or license leaves the destination
                // untouched.
                if (destination.License == null)
                    destination.License = new Types.Licensing.License();

                // Parsing comes first and LicenseId is written last, so the stored entity key
                // takes precedence.
                LicenseHelper.LicenseStringToDto(destination.License, source.License.Contents);

                destination.License.LicenseId = source.License.LicenseId;
            }
        }
    }
}

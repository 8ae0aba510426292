/*
 * Gives startup code one entry point that makes sure the well known products are initialized
 * before metadata is used.
 */
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.Policy;

namespace Nordato.Domain.Types
{
    public static class AssemblyInitializer
    {
        public static void InitializeMetadata()
        {
            NordatoProducts.Initialize();
        }
    }
}

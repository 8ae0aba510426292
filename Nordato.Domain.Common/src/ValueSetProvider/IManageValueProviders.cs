/*
 * Extends provider loading with a lookup of one value-set provider by its Guid.
 */
using System;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    public interface IManageValueProviders : ILoadAllValueSetProviders
    {
        IValueSetProvider GetTargetValueSetProvider(Guid providerGuid);
    }
}

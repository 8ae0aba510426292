/*
 * A bus event that reports a configuration timestamp. Its Id is set to the shared logged-in-users
 * saga identifier.
 */
using System;

using Nordato.Bus;

namespace Nordato.Bus.Messages
{
    public class LocalCacheUpdated : IBusEvent
    {
        public LocalCacheUpdated()
        {
            Id = UpdateLoggedInUsers.LoggedInUsersSagaIdentifier;
        }

        public virtual DateTime ConfigurationsLastUpdated { get; set; }

        public Guid Id { get; set; }
    }
}

/*
 * A bus event recording that a license was cached for a user.
 */
using System;

namespace Nordato.Bus.Messages
{
    public class LicenseAddedToCache : IBusEvent
    {
        public Guid LicenseId { get; set; }

        public string UserName { get; set; }

        public string UniqueId
        {
            // Concat treats a null UserName as empty, which leaves just the Guid text.
            get { return String.Concat(UserName, LicenseId); }
        }

        public LicenseAddedToCache()
        {

        }
    }
}

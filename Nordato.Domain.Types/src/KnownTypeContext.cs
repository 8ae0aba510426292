/*
 * Flags for where a known type applies; Both equals Server | Client.
 */
using System;

namespace Nordato.Domain.Types
{
    [Flags]
    public enum KnownTypeContext
    {
        Server = 1,
        Client = 2,
        Both = 3
    }
}

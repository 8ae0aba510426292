/*
 * Names the two actions a persisted item change can carry: add-or-update, or remove.
 */
using System;

namespace Nordato.Domain.Common.Cache
{
    [Serializable]
    public enum PersistenceOperation
    {
        AddOrUpdate,
        Remove
    }
}

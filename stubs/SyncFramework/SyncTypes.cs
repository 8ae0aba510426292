// Stand-in for the Sync Framework (ADO.NET sync services) types that 012's IManagementService names as
// parameters and results: SyncContext, SyncGroupMetadata, SyncSession, SyncSchema and SyncServerInfo
// (Microsoft.Synchronization.Data). The contract calls none of their members, so none are given; like the
// originals they are [Serializable], so that WCF can describe and carry the contract's messages.
using System;

namespace Microsoft.Synchronization.Data
{
    /// <summary>Stands in for the change set and progress that one sync pass returns.</summary>
    [Serializable]
    public class SyncContext
    {
    }

    /// <summary>Stands in for the anchors and table list of a sync group.</summary>
    [Serializable]
    public class SyncGroupMetadata
    {
    }

    /// <summary>Stands in for the client id and parameters of a sync session.</summary>
    [Serializable]
    public class SyncSession
    {
    }

    /// <summary>Stands in for the schema of the synchronized tables.</summary>
    [Serializable]
    public class SyncSchema
    {
    }

    /// <summary>Stands in for the server-side description of the sync tables.</summary>
    [Serializable]
    public class SyncServerInfo
    {
    }
}

using System;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// An interface for metadata object that contain runtime data.
    /// </summary>
    public interface IHaveRuntimeData
    {
        /// <summary>
        /// Gets the runtime id of an object.
        /// </summary>
        Guid RuntimeId { get; }

        /// <summary>
        /// Gets a set of properties attached to a metadata object at runtime by the policy system.
        /// </summary>
        RuntimeData RuntimeData { get; }
    }
}

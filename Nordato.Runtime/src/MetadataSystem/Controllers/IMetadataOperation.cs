using System;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
    /// <summary>
    /// Identifies a metadata operation.
    /// </summary>
    public interface IMetadataOperation
    {
        /// <summary>
        /// Identifies the operation; this interface exposes nothing else about it.
        /// </summary>
        Guid Id { get; }
    }
}

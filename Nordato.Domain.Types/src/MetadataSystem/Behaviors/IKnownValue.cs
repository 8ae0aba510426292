using Nordato.Domain.Types.MetadataSystem.Schemas;
using System;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Interface to value that is a known value for a property.
    /// </summary>
    public interface IKnownValue
    {
        /// <summary>
        /// Gets the identity of the value.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        ItemType ValueType { get; }

        /// <summary>
        /// Gets the real underlying value object.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Gets the rank of the value among sibling known values.
        /// </summary>
        int Rank { get; }
    }
}

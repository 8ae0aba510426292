using System.Linq;
using Nordato.Domain.Types.MetadataSystem.Serialization;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents a metadata property.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   When a metadata property is created, the system adds a '__PropertyDefinitionId' property to
    ///   reflect the identity of the property in its schema view.
    /// </para>
    /// <para>
    ///   When a metadata property is created, the system adds a '__PropertyDefinitionName' property to
    ///   reflect the friendly name of the property in its schema view.
    /// </para>
    /// </remarks>
    public interface IMetadataProperty : IHaveProperties
    {
        /// <summary>
        /// The name of the property. This corresponds to the name attribute of the property element from the
        /// schema view.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets/sets the raw value of the property.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// The value set of the property.
        /// </summary>
        IMetadataValueSet Values { get; }
    }

}

using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents a metadata property set.
    /// </summary>
    public interface IMetadataPropertySet
    {
        /// <summary>
        /// Finds a property by name.
        /// </summary>
        /// <param name="name">The name of the property to find</param>
        IMetadataProperty Find(string name);

        /// <summary>
        /// Gets the collection of properties in the set.
        /// </summary>
        IEnumerable<IMetadataProperty> ToEnumerable();

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Adds the property to the set
        /// </summary>
        /// <param name="property">The property to add to the set</param>
        /// <returns><c>true</c> if the property is successfully added to the set, otherwise <c>false</c> if the
        /// property already exists in the set or the property is not valid</returns>
        bool Add(IMetadataProperty property);
    }
}

using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Domain.Types.MetadataSystem.Serialization;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents a metadata value set.
    /// </summary>
    public interface IMetadataValueSet
    {
        /// <summary>
        /// Searches the value list and returns the value if it exists.
        /// </summary>
        /// <param name="value">
        /// The value to find. The object can either be a <see cref="System.Guid" />, an enumeration, or a custom serializable object.
        /// <para>If the item to find is a <see cref="System.Guid" />, and the value is passed as either a string or a <see cref="System.Guid" />,
        /// the value will be found.  If the item to find is a string and the value to find is a <see cref="System.Guid" />, and the string
        /// representation of the guid is identical to the string item, then the value will be found.</para>
        /// </param>
        IMetadataValue Find(object value);

        /// <summary>
        /// Gets the value at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        IMetadataValue this[int index] { get; }

        /// <summary>
        /// Gets the collection of values in the set.
        /// </summary>
        IEnumerable<IMetadataValue> ToEnumerable();

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Adds values to the list.
        /// </summary>
        /// <remarks>
        /// If the value is already in the list, it is not inserted.
        /// </remarks>
        /// <param name="values">
        /// The values to insert. Each individual value object can either be a <see cref="System.Guid" />, an enumeration, or a custom serializable object.
        /// </param>
        bool Add(params object[] values);

        /// <summary>
        /// Sets the property's values to a specific set of values
        /// </summary>
        /// <remarks>
        /// If the value list includes duplicates of other values, only one copy of them will appear in the property's value list
        /// values.
        /// </remarks>
        /// <param name="values">
        /// The values to insert. Each individual value object can either be a <see cref="System.Guid" />, an enumeration, or a custom serializable object.
        /// </param>
        bool SetTo(params object[] values);

        /// <summary>
        /// Removes the specified values from the property's values list.
        /// </summary>
        /// <param name="values">
        /// The values to remove. Each individual value object can either be a <see cref="System.Guid" />, an enumeration, or a custom serializable object.
        /// </param>
        /// <remarks>
        /// If the value is not in the list, it is silently ignored.
        /// </remarks>
        bool Remove(params object[] values);

        /// <summary>
        /// Gets the count of values in the set.
        /// </summary>
        int Count { get; }
    }
}

using System;

namespace Nordato.Domain.Types.MetadataSystem
{
    /// <summary>
    /// Represents a metadata value.
    /// </summary>
    public interface IMetadataValue : IHaveProperties
    {
        /// <summary>
        /// The value of the object, this may be a <c>GUID</c>, a <c>string</c>, an enumeration, or a custom serializable object.
        /// </summary>
        object Value { get; }
        
        /// <summary>
        /// Returns <c>true</c> if the value matches the specified object
        /// </summary>
        /// <param name="val">Value to compare</param>
        /// <returns>Flag that is true if item matches, false otherwise</returns>
        /// <remarks>
        /// <para>
        ///   Values that are <c>GUA</c>s are matched if the two parameters are <c>GUA</c>s with identical values,
        ///   or if the value specified in the <c>val</c> parameters is a string representing the
        ///   guid. String comparisons ignore case.
        /// </para>
        /// </remarks>
        /// <seealso cref="System.Guid"/>
        bool Matches(object val);
    }
}

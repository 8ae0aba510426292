using System.Collections.Generic;

namespace Nordato.Common
{
    /// <summary>
    /// Provides extension methods for enumerators.
    /// </summary>
    public static class EnumeratorExtensions
    {
        /// <summary>
        /// Provides an enumeration that never returns null, which can then be used safely in a ForEach loop.
        /// </summary>
        public static IEnumerable<T> Safe<T>(this IEnumerable<T> enumerable)
        {
            // A non-null sequence is returned as is; null becomes a new empty array, so callers
            // can loop without a null check.
            return enumerable ?? new T[] { };
        }
    }
}

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Nordato.Common.Comparers
{
    /// <summary>
    /// Compares objects by reference, ignoring any Equals/GetHashCode overrides.
    /// </summary>
    public class ObjectReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
    {
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}

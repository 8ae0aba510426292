/*
 * Reads the "Result" entry of a dictionary and casts it to T. A missing key gives null, and for a
 * value type T the cast of null throws.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    public static class DictionaryExtensions
    {
        public static T GetResult<T>(this IDictionary<string, object> instance)
        {
            object result;
            instance.TryGetValue("Result", out result);
            return (T)result;
        }
    }
}

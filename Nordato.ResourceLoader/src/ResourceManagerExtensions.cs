/*
 * Adds a typed lookup to ResourceManager that returns the given default whenever the key yields
 * null.
 */
using System.Resources;

namespace Nordato.ResourceLoader {
    public static class ResourceManagerExtensions {

        public static T GetValue<T>(this ResourceManager rm, string key, T defaultValue) {
            var value = rm.GetObject(key);
            
            return value != null ? (T) value : defaultValue;
        }
    }
}

using System.IO;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Helpers
{
    /// <summary>
    /// Deep copies through a data contract serialization round trip.
    /// </summary>
    public static class CloneHelper
    {
        public static T CloneUsingWcf<T>(this T instance)
        {
            if (instance == null)
            {
                return default(T);
            }

            // The serializer is built for the runtime type, so an instance held as its base type
            // still clones as its derived type.
            var serializer = new DataContractSerializer(instance.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, instance);
                // Rewind so ReadObject starts at the data just written.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}

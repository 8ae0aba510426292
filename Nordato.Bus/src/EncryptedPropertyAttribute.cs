using System;

namespace Nordato.Bus
{
    /// <summary>
    /// Describes properties that contain information to be encrypted
    /// at send-time and decrypted at receive-time.
    /// </summary>
    public class EncryptedPropertyAttribute : Attribute
    {
        /// <summary>
        /// Carries no data; with no AttributeUsage it can be placed on any target, not only
        /// properties.
        /// </summary>
        public EncryptedPropertyAttribute()
        {
        }
    }
}

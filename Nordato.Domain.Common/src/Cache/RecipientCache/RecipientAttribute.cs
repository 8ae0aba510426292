/*
 * Holds one named recipient attribute value and whether it may be refreshed.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Common.Cache.RecipientCache
{
    [DataContract]
    public class RecipientAttribute : LastAccessedCacheItem
    {
        public RecipientAttribute(string attributeName, string attributeValue, bool canBeRefreshed)
        {
            // Name and refresh flag can be set only here; the value can change later.
            AttributeName = attributeName;
            AttributeValue = attributeValue;
            CanBeRefreshed = canBeRefreshed;
        }

        [DataMember]
        public string AttributeName { get; private set; }

        [DataMember]
        public string AttributeValue { get; set; }

        [DataMember]
        public bool CanBeRefreshed { get; private set; }

    }
}

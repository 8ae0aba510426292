/*
 * Serializable name/value pair for notifications, written under the short contract name NP, plus a
 * collection contract that serializes a sequence of them as NotificationPropertySet.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Auditing
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit", Name = "NP")]
    public class NotificationProperty
    {
        public NotificationProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Leaves Name and Value null until they are assigned.
        /// </summary>
        public NotificationProperty() { }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [CollectionDataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit", Name = "NotificationPropertySet")]
    public class NotificationPropertySet : Collection<NotificationProperty>
    {
        public NotificationPropertySet() { }
    }
}

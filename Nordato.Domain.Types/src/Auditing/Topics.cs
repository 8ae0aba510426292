/*
 * Audit topic and topic-set contracts, used for data-contract serialization and DataAnnotations
 * validation; each topic carries a channel, flags and a list of notification properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Auditing
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class Topic
    {
        /// <summary>
        /// Starts with an empty list. DataContractSerializer does not run constructors, so a
        /// deserialized topic whose message omits the list has it null.
        /// </summary>
        public Topic()
        {
            NotificationProperties = new List<NotificationProperty>();
        }

        [Key]
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// IsRequired makes deserialization fail when the member is absent, and validation also
        /// limits it to 128 characters.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Required]
        [StringLength(128)]
        public string Name { get; set; }

        /// <summary>
        /// Serialized as Enabled and optional on the wire. [Required] on a non-nullable bool always
        /// passes, so a missing value reads as false.
        /// </summary>
        [DataMember(Name = "Enabled", IsRequired = false)]
        [Required]
        public bool IsEnabled { get; set; }

        [DataMember(IsRequired = true)]
        [Required]
        [StringLength(128)]
        public string Channel { get; set; }

        [DataMember(IsRequired = false)]
        [StringLength(256)]
        public string Description { get; set; }

        [DataMember(IsRequired = false)]
        [Required]
        public bool BuiltIn { get; set; }

        [DataMember]
        public List<NotificationProperty> NotificationProperties { get; set; }
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/audit")]
    public class TopicSet
    {
        public TopicSet()
        {
            Topics = new List<Topic>();
        }
        
        [DataMember]
        public List<Topic> Topics { get; set; }
    }
}

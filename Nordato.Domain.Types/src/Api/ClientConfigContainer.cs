/*
 * Serializable configuration container types. The base DTO carries a GUID key and a rank. It has
 * enabled, draft, published and default flags, revision and version counters, and publish and
 * modification audit fields. It also holds the assigned groups and users and an optional license.
 * The client subclass adds the serialized configuration parts on top of these shared fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ConfigContainerBase : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid ConfigContainerId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Rank { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public bool IsDraft { get; set; }

        [DataMember]
        public bool IsPublished { get; set; }

        [DataMember]
        public int Revision { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public string PublishedBy { get; set; }

        [DataMember]
        public DateTime PublishedDate { get; set; }

        [DataMember]
        public string ModifiedBy { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Stays null unless assigned; no constructor here creates these lists.
        /// </summary>
        [DataMember]
        public List<Group> Groups { get; set; }

        [DataMember]
        public List<User> Users { get; set; }

        /// <summary>
        /// Nullable, so a container can have no license id; License is a separate member, and
        /// nothing here keeps the two in step.
        /// </summary>
        [DataMember]
        public Guid? LicenseId { get; set; }

        [DataMember]
        public License License { get; set; }
    }


    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ClientConfigContainer : ConfigContainerBase
    {
        [DataMember]
        public List<SerializedConfigPart> SerializedConfigParts { get; set; }
    }



}

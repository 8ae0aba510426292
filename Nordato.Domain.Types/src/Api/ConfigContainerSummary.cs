/*
 * Lighter view of a configuration container. It repeats the base container's key, state flags,
 * counters, audit fields, groups, users and license id. It carries a LicenseSummary and a product
 * list in place of a full license and config parts. GetGroupNames turns Groups into display names
 * by cutting each name at its first pipe.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class ConfigContainerSummary : DtoBase
    {
        /// <summary>
        /// Virtual, unlike the other members, so a subclass can override the key property.
        /// </summary>
        [PrimaryKeyProperty]
        [DataMember]
        public virtual Guid ConfigContainerId { get; set; }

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

        [DataMember]
        public List<Group> Groups { get; set; }
        
        public IEnumerable<string> GetGroupNames()
        {
            // Builds a new list: "Sales|EU" gives "Sales" and "Ops" stays "Ops". Duplicates are
            // kept, so "Sales|EU" and "Sales|US" yield "Sales" twice. A null Groups gives an empty
            // list, while a group whose Name is null throws.
            var rValue = new List<string>();
            if (Groups != null)
            {
                foreach (var group in Groups)
                {
                    var indexOf = group.Name.IndexOf("|");
                    rValue.Add(indexOf != -1 ? group.Name.Substring(0, indexOf) : group.Name);
                }
            }

            return rValue;
        }

        [DataMember]
        public List<User> Users { get; set; }

        [DataMember]
        public Guid? LicenseId { get; set; }

        [DataMember]
        public LicenseSummary LicenseSummary { get; set; }

        [DataMember]
        public List<NordatoProduct> NordatoProducts { get; set; }
    }
}

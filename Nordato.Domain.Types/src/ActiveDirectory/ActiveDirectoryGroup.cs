/*
 * Copies a Group's string attributes into a data-contract object that web services can send. The
 * Group constructor fills a fresh dictionary with every pair. It also lifts the "samGroupName"
 * entry, if present, into SamNameWithDomain, and that entry stays among the copied attributes too.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.ActiveDirectory
{
    /// <summary>
    /// A serializable version of the Directory Group which can be passed in web services
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/c", IsReference = true)]
    public class ActiveDirectoryGroup
    {
        [DataMember]
        public string SamNameWithDomain { get; set; }

        [DataMember]
        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Attributes is only sure to be non-null for objects built in code, because
        /// DataContractSerializer does not call constructors when it reads.
        /// </summary>
        public ActiveDirectoryGroup()
        {
            Attributes = new Dictionary<string, string>();
        }

        public ActiveDirectoryGroup(Group group) : this()
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            if (group.Attributes != null)
            {
                if (group.Attributes.ContainsKey("samGroupName"))
                {
                    this.SamNameWithDomain = group.Attributes["samGroupName"];
                }
           
                if (group.Attributes.Count > 0)
                {
                    foreach (KeyValuePair<String, String> pair in group.Attributes)
                    {
                        // Add throws on a key already present; the dictionary starts empty, so
                        // this only happens if the source yields the same key twice.
                        this.Attributes.Add(pair.Key, pair.Value);
                    }
                }
            }
        }
    }
}

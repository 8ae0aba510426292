/*
 * A License subtype that carries a map from CloudStorageType to string values and a password, both
 * excluded from data-contract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://titus.com/ent/ws/1/d/licensing", IsReference = true)]
    public class CloudStorageLicense : License
    {
        Dictionary<CloudStorageType, string> cloudKeys;

        [IgnoreDataMember]
        public Dictionary<CloudStorageType, string> CloudKeys 
        {
            get
            {
                // The getter never returns null: if the backing field is null, whether never set
                // or set to null, the next read replaces it with a new empty dictionary.
                return cloudKeys ?? (cloudKeys = new Dictionary<CloudStorageType,string>());
            }
            set
            {
                this.cloudKeys = value;
            }
        }

        [IgnoreDataMember]
        public string Password { get; set; }
    }
}

/*
 * Holds one e-mail recipient's cached groups, attributes and users, and serialises itself to JSON.
 * The list setters copy what they are given, and the getters hand out the live lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Nordato.Domain.Common.Cache.RecipientCache
{
    public class RecipientCacheItem : LastAccessedCacheItem, IPersistableCacheItem
    {
        List<RecipientAttribute> _attributes;
        List<RecipientUser> _users;
        private List<RecipientGroup> _groups;
        /// <summary>
        /// Starts with empty lists so the getters never return null.
        /// </summary>
        public RecipientCacheItem()
        {
            _users = new List<RecipientUser>();
            _groups = new List<RecipientGroup>();
            _attributes = new List<RecipientAttribute>();
        }

        public string EmailAddress { get; set; }

        public IList<RecipientGroup> Groups
        {
            get { return _groups; }
            // A null assignment is ignored and keeps the current list. Any other value is copied,
            // so later changes to the caller's collection do not reach this item.
            set
            {
                if (value != null)
                {
                    _groups = new List<RecipientGroup>(value);
                }
            }
        }

        public IList<RecipientAttribute> Attributes
        {
            get { return _attributes; }
            set
            {
                if (value != null)
                {
                    _attributes = new List<RecipientAttribute>(value);
                }
            }
        }

        public IList<RecipientUser> Users
        {
            get { return _users; }
            set
            {
                if (value != null)
                {
                    _users = new List<RecipientUser>(value);
                }
            }
        }

        /// <summary>
        /// Not set anywhere in this class.
        /// </summary>
        public int SerializedSize { get; set; }

        public string SerializeToJson()
        {
            string result;
            using (MemoryStream stream = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(typeof(RecipientCacheItem));
                serializer.WriteObject(stream, this);
                // The stream is rewound before reading; without this the reader would start at the
                // end and return an empty string.
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            return result;
        }
    }
}

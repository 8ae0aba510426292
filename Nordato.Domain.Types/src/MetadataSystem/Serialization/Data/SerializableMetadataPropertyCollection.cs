/*
 * Holds metadata properties for DataContract and XML serialization and keeps their names unique,
 * compared case-insensitively. Every insertion goes through InsertItem, which drops an item whose
 * name is already present, so the first property with a given name wins. The same rule holds for
 * plain Add, the name-and-children Add, the copy constructor and the IMetadataPropertySet members.
 * Name lookup is a linear scan.
 */
namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Nordato.Domain.Types.Helpers;

    [Serializable]
    [CollectionDataContract(Name = "props", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    [XmlRoot(ElementName="props", Namespace="http://nordato.com/ent/x/1/Metadata")]
    public sealed class SerializableMetadataPropertyCollection : Collection<SerializableMetadataProperty>, ICloneable, IMetadataPropertySet
    {
        public SerializableMetadataPropertyCollection()  {  }

        /// <summary>
        /// Only SerializableMetadataProperty instances are copied, and each is cloned so the new
        /// collection shares no items with the source; other implementations are skipped and a null
        /// source gives an empty collection.
        /// </summary>
        public SerializableMetadataPropertyCollection(IMetadataPropertySet other)
        {
            if (other != null)
            {
                foreach (var candidate in other.ToEnumerable())
                {
                    var fieldValue = candidate as SerializableMetadataProperty;
                    if (fieldValue != null)
                    {
                        var toAdd = (SerializableMetadataProperty)fieldValue.Clone();
                        if (toAdd != null)
                        {
                            this.Add(toAdd);
                        }
                    }
                }
            }
        }

        public SerializableMetadataProperty this[string name]
        {
            get
            {
                // Returns the first property whose name matches ignoring case, or null, so "Title"
                // finds a property named "title".
                return this.Where(n => string.Equals(n.Name, name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.Count == 0;
            }
        }
    
        public void Add(string name, params object[] children)
        {
            this.Add(new SerializableMetadataProperty(name, children));
        }
    
        public object Clone()
        {
            // Cloning is delegated to the CloneUsingWcf helper rather than copying items one by
            // one.
            return this.CloneUsingWcf();
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        protected override void InsertItem(int index, SerializableMetadataProperty item)
        {
            // Collection<T>.Add routes through here, so a duplicate name is silently ignored and
            // the existing property is left unchanged.
            if (this[item.Name] == null)
            {
                base.InsertItem(index, item);
            }
        }

        IMetadataProperty IMetadataPropertySet.Find(string name)
        {
            return this[name];
        }

        IEnumerable<IMetadataProperty> IMetadataPropertySet.ToEnumerable()
        {
            return this.Cast<IMetadataProperty>();
        }    

        bool IMetadataPropertySet.Add(IMetadataProperty property)
        {
            // Implementations other than SerializableMetadataProperty are rejected with false. A
            // matching type returns true even when InsertItem then drops it as a duplicate.
            var toAdd = property as SerializableMetadataProperty;
            if (toAdd != null)
            {
                this.Add(toAdd);
                return true;
            }
            return false;
        }
    }
}

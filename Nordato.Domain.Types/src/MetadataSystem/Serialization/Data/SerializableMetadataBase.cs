/*
 * Shared base for metadata and its properties: a set-once namespace, a lazily created property
 * collection, and a per-instance runtime id and runtime data that are not serialized. AddValues,
 * SetValues and GetValues look a property up by the path's full text; when writing, they create a
 * top-level property with that name and retry the lookup. Values are passed on to the property's
 * own Add or SetTo.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nordato.Domain.Types.Helpers;
namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    /// <summary>
    /// Serializable entity shared between serializable metadata and serializable metadata property
    /// </summary>
    [Serializable]
    [DataContract(Name = "mbase", Namespace = "http://nordato.example/ent/ws/1/d/metadata")]
    [XmlRoot(ElementName = "mbase", Namespace = "http://nordato.example/ent/x/1/Metadata")]
    public abstract class SerializableMetadataBase : IHaveProperties, IHaveRuntimeData
    {

        [DataMember(Name = "ns", IsRequired = false, EmitDefaultValue = false, Order = 0)]
        [XmlAttribute(AttributeName = "ns")]
        public string Namespace
        {
            get
            {
                return nameSpace;
            }
            // Only the first non-null assignment sticks; later sets, including from a
            // deserializer, are ignored once a namespace exists.
            set
            {
                if (nameSpace == null)
                {
                    nameSpace = value;
                }
            }
        }

        private string nameSpace;

        [XmlIgnore]
        public SerializableMetadataPropertyCollection Properties
        {
            get
            {
                // The first read creates an empty collection and raises
                // OnPropertyCollectionChanged; from then on the setter ignores any value.
                if(properties == null)
                {
                    properties = CreatePropertyCollection();
                    OnPropertyCollectionChanged();
                }
                return properties;
            }
            set
            {
                // Accepted only while no collection exists and the value is non-null; it goes
                // through CreatePropertyCollection, and OnPropertyCollectionChanged is not raised
                // on this path.
                if (properties == null && value != null)
                {
                    properties = CreatePropertyCollection(value);
                }
            }
        }
        IMetadataPropertySet IHaveProperties.Properties { get { return Properties; } }

        protected virtual void OnPropertyCollectionChanged()
        {}

        /// <summary>
        /// Override point for subclasses that need another collection type; from is null when an
        /// empty collection is wanted.
        /// </summary>
        protected virtual SerializableMetadataPropertyCollection CreatePropertyCollection(SerializableMetadataPropertyCollection from = null)
        {
            return new SerializableMetadataPropertyCollection(from);
        }
        protected SerializableMetadataBase() { }

        private SerializableMetadataPropertyCollection properties;

        /// <summary>
        /// Field initializers don't run under data-contract deserialization, which is why
        /// OnDeserializing assigns these two fields again.
        /// </summary>
        [NonSerialized]
        private Guid runtimeId = Guid.NewGuid();
        Guid IHaveRuntimeData.RuntimeId
        {
            get { return runtimeId; }   
        }

        [NonSerialized]
        private RuntimeData runtimeData = new RuntimeData();

        public void AddValues(MetaPath path, params object[] values)
        {
            if(values == null)
            {
                return;
            }
            // A single element that is itself an object[] is unwrapped, so AddValues(p,
            // (object)new object[] { 1, 2 }) adds 1 and 2 rather than one array value.
            if(values.Length == 1 && values[0] is object[])
            {
                values = (object[])values[0];
            }

            IMetadataProperty p;
            if (this.TryFindProperty(path, out p))
            {
                p.Add(values);
            }
            else
            {
                // EnsureProperties adds a property named by the full path text, so the retry
                // depends on Find locating it under that same name; "a.b" becomes one top-level
                // property, not a nested one.
                this.EnsureProperties(path);
                if (this.TryFindProperty(path, out p))
                {
                    p.Add(values);
                }
            }
        }

        public void SetValues(MetaPath path, params object[] values)
        {
            // Null values are passed on to SetTo rather than ignored, unlike in AddValues.
            if (values != null && values.Length == 1 && values[0] is object[])
            {
                values = (object[])values[0];
            }
            IMetadataProperty p;
            if(this.TryFindProperty(path, out p))
            {
                p.SetTo(values);
            }
            else
            {
                this.EnsureProperties(path);
                if(this.TryFindProperty(path, out p))
                {
                    p.SetTo(values);
                }
            }
        }

        /// <summary>
        /// Null when no property matches the path; otherwise the raw values of the property's value
        /// entries.
        /// </summary>
        public object[] GetValues(MetaPath path)
        {
            IMetadataProperty p;
            if(this.TryFindProperty(path, out p))
            {
                return p.Values.ToEnumerable().Select(n => n.Value).ToArray();
            }
            return null;
        }

        public void EnsureProperties(MetaPath path)
        {
            var model = this;
            // Looks up by the full path text through the indexer; no intermediate properties are
            // created for the path's segments.
            var prop = model.Properties[path.FullPath];
            if (prop == null)
            {
                prop = new SerializableMetadataProperty(path.FullPath);
                model.Properties.Add(prop);
            }
        }

        RuntimeData IHaveRuntimeData.RuntimeData
        {
            get { return runtimeData; }
        }

        /// <summary>
        /// Delegates to CloneHelper.CloneUsingWcf and returns the result typed as object.
        /// </summary>
        public object Clone()
        {
            return CloneHelper.CloneUsingWcf(this);
        }

        /// <summary>
        /// Runs before members are read, giving each deserialized instance its own runtime id and
        /// an empty runtime data bag.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            runtimeId = Guid.NewGuid();
            runtimeData = new RuntimeData();
        }
    }
}

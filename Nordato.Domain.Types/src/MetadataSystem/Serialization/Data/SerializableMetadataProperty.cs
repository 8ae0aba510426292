/*
 * A named metadata property whose values and child properties are both serialized, and which can
 * hold further properties through the base class. It can be built from a mixed list of children
 * that gets sorted into child properties and values. Name, Values and the inherited Properties are
 * set-once in the same way: a setter has effect only while the backing field is empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    [Serializable]
    [XmlRoot(ElementName = "p", Namespace = "http://nordato.example/ent/x/1/Metadata")]
    [DataContract(Name = "p", Namespace = "http://nordato.example/ent/ws/1/d/metadata")]
    public sealed class SerializableMetadataProperty : SerializableMetadataBase, IMetadataProperty
    {
        public SerializableMetadataProperty()
        {
        }

        public SerializableMetadataProperty(string name) : this()
        {
            this.name = name;
        }

        /// <summary>
        /// Both collections are built before being assigned; values is always replaced, while
        /// Properties is set only when at least one child property was found, and is otherwise left
        /// to lazy creation.
        /// </summary>
        public SerializableMetadataProperty(string name, params object[] children)
            : this(name)
        {
            var properties = new SerializableMetadataPropertyCollection();
            var values = new SerializableMetadataValueCollection();
            ExtractPropertiesAndValues(children, properties, values);

            this.values = values;

            if (properties.Count > 0)
            {
                this.Properties = properties;
            }
        }
        
        [DataMember(Name = "n", IsRequired = false, EmitDefaultValue = false, Order = 1)]
        [XmlAttribute(AttributeName = "prop")]
        public string Name 
        {
            get
            {
                return name;
            }
            set
            {
                // Set-once: when a name came from the constructor, a later or deserialized value
                // is ignored.
                if (name == null)
                {
                    name = value;
                }
            }
        }

        private string name;

        private SerializableMetadataValueCollection values;

        [DataMember(Name = "vals", IsRequired = false, EmitDefaultValue = false, Order = 1)]
        [XmlElement(ElementName = "v", Order = 1)]
        public SerializableMetadataValueCollection Values
        {
            get {
                // Reading creates an empty collection, so from then on the setter ignores any
                // value.
                if (values == null)
                {
                    values = new SerializableMetadataValueCollection();
                }
                return values;
            }
            set
            {
                if (values == null && value != null)
                {
                    values = value;
                }
            }
        }

        public override string ToString()
        {
            // Renders the runtime id as 32 hex digits without hyphens, then the name and the value
            // collection's own text; it reads the field, so no collection gets created.
            return "[" + ((IHaveRuntimeData)this).RuntimeId.ToString("N") + "] '" + Name + "' = '" + values + "'";
        }
        IMetadataValueSet IMetadataProperty.Values { get { return Values; } }

        /// <summary>
        /// Reads the field, so it doesn't create a collection; true both when no collection exists
        /// and when it is empty.
        /// </summary>
        public bool IsValueNull()
        {
            return values == null || values.Count == 0;
        }

        /// <summary>
        /// Provides the text representation(s) of the current list of values.
        /// </summary>
        public string ValuesToText(string delimiter = " ")
        {
            // Null when there are no values. Blank values add no text but can still add a
            // delimiter: ["a", "", "b"] gives "a  b" with two spaces, and ["", "b"] gives "b".
            if(IsValueNull())
            {
                return null;
            }
            var val = new StringBuilder();
            foreach (var v in values)
            {
                if (val.Length > 0)
                {
                    val.Append(delimiter);
                }
                if (!string.IsNullOrWhiteSpace(v.ValueAsText))
                {
                    val.Append(v.ValueAsText);
                }
            }
            return val.ToString();
        }

        /// <summary>
        /// Classifies each child in order: a property goes to properties, a value object to values,
        /// and any other object is wrapped as a value only if IsAllowedValue accepts it; objects it
        /// rejects are dropped without error.
        /// </summary>
        internal static void ExtractPropertiesAndValues(object[] children,
            SerializableMetadataPropertyCollection properties,
            SerializableMetadataValueCollection values)
        {
            if (children != null)
            {
                foreach (var child in children)
                {
                    SerializableMetadataProperty sp;
                    if ((sp = child as SerializableMetadataProperty) != null)
                    {
                        properties.Add(sp);
                        continue;
                    }
                    SerializableMetadataValue sv;
                    if ((sv = child as SerializableMetadataValue) != null)
                    {
                        values.Add(sv);
                        continue;
                    }
                    if (SerializableMetadataValue.IsAllowedValue(child))
                    {
                        values.Add(new SerializableMetadataValue(child));
                    }
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DataMember(IsRequired = false, EmitDefaultValue = false, Name = "props", Order = 1000)]
        [XmlElement(ElementName = "p", Order = 1000, IsNullable=true)]
        public SerializableMetadataPropertyCollection SerializedProperties
        {
            // Same contract as SerializableMetadata.SerializedProperties: null when empty so the
            // member is omitted, and the setter appends into the lazily created collection.
            get
            {
                if (Properties != null && !Properties.IsEmpty)
                {
                    return Properties;
                }
                return null;
            }
            set
            {
                foreach (SerializableMetadataProperty p in value)
                {
                    Properties.Add(p);
                }
            }
        }
        [XmlIgnore]
        public object Value
        {
            // Only meaningful for exactly one value; zero or several values both read as null.
            get
            {
                if (values != null && values.Count == 1)
                {
                    return values[0].Value;
                }
                return null;
            }
            set
            {
                // Replaces all values with a one-element array that holds value, creating the
                // collection first if needed.
                if (values == null)
                {
                    values = new SerializableMetadataValueCollection();
                }
                this.values.SetTo(new object[] { value });
            }
        }
    }
}

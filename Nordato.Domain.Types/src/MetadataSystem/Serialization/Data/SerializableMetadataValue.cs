/*
 * Holds one metadata value plus optional nested properties. The value must be a non-null byte,
 * sbyte, short, int, long, ushort, uint, ulong, float, double, bool, char, decimal, string,
 * DateTime or Guid. The value is set once, through the constructor or by a serializer writing
 * ValueAsText, and serializers see it only as text. So after a round trip through serialization
 * the value comes back as a string. Matches compares string values case-insensitively against the
 * other value's text and all other types with Equals.
 */
namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [Serializable]
    [DataContract(Name = "vn", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    [XmlRoot(ElementName="vn", Namespace="http://nordato.com/ent/x/1/Metadata")]
    public sealed class SerializableMetadataValue : SerializableMetadataBase, IMetadataValue, IHaveProperties
    {
        /// <summary>
        /// Stays null only for an instance built by the parameterless constructor until ValueAsText
        /// is assigned.
        /// </summary>
        private object value;

        public SerializableMetadataValue() {}
 
        /// <summary>
        /// Null or an unsupported type throws InvalidOperationException, so new
        /// SerializableMetadataValue(null) fails.
        /// </summary>
        public SerializableMetadataValue(object value) : this() 
        {
            Value = value;
        }
    
        [XmlIgnore]
        public object Value
        {
            get { return this.value; }
            private set
            {
                if (!IsAllowedValue(value))
                {
                    // The message lists type names with "System." stripped, for example
                    // "Byte,SByte,Int16,...".
                    throw new InvalidOperationException( "Only these types are supported: " + string.Join(",", AllowedValueTypes.Select(n => n.ToString().Replace("System.", string.Empty))));
                }
                this.value = value;
            }
        }

        public static bool IsAllowedValue(object value)
        {
            // The check is on the exact runtime type, so an enum value or any other struct not
            // listed is rejected.
            return (value != null) && AllowedValueTypes.Contains(value.GetType());
        }

        /// <summary>
        /// The sequence is produced afresh on each access and holds sixteen types.
        /// </summary>
        public static IEnumerable<Type> AllowedValueTypes
        {   
            get
            {
                yield return typeof (byte); 
                yield return typeof (sbyte); 
                yield return typeof (short); 
                yield return typeof (int); 
                yield return typeof (long); 
                yield return typeof (ushort); 
                yield return typeof (uint); 
                yield return typeof (ulong); 
                yield return typeof (float); 
                yield return typeof (double); 
                yield return typeof (bool); 
                yield return typeof (char); 
                yield return typeof (decimal); 
                yield return typeof (string); 
                yield return typeof (DateTime); 
                yield return typeof (Guid);
            }
        }

        [DataMember(Name = "value", Order = 0)]
        [XmlAttribute(AttributeName = "value")]
        public string ValueAsText
        {
            get { return ConvertToString(this.value); }
            set
            {
                // Only the first assignment takes effect. The text is stored as a string, so a
                // value that was int 42 before serialization reads back as "42".
                if (this.value == null) 
                {
                    Value = value;
                }
            }
        }

        /// <summary>
        /// Strings pass through unchanged and DateTime uses the round-trip "o" format. Other values
        /// use their default ToString in the current culture, and null becomes an empty string.
        /// </summary>
        public static string ConvertToString(object val)
        {
            string s;
            if ((s = val as string) != null)
            {
                return s;
            }
            if (val is DateTime)
            {
                return ((DateTime)val).ToString("o");
            }
            return string.Empty + val;
        }

        /// <summary>
        /// Compares against the other instance's raw value, not its text.
        /// </summary>
        public bool Matches(SerializableMetadataValue val)
        {
            return this.Matches(val.value);
        }

        public bool Matches(object val)
        {
            // For a string value the other side is compared as text: "ABC" matches "abc", and "42"
            // matches int 42.
            if (Value is string)
            {
                return string.Equals(this.ValueAsText, string.Empty + val, StringComparison.OrdinalIgnoreCase);
            }
            else if (value == null)
            {
                // An unset value matches only null.
                return val == null;
            }
            // Non-string values use boxed Equals, so int 42 matches neither long 42 nor the string
            // "42".
            return this.Value.Equals(val);
        }

        /// <summary>
        /// Any struct converts implicitly, but a struct outside AllowedValueTypes, such as
        /// TimeSpan, throws when the conversion runs.
        /// </summary>
        public static implicit operator SerializableMetadataValue(ValueType value)
        {
            return new SerializableMetadataValue(value);
        }

        public static implicit operator SerializableMetadataValue(String value)
        {
            return new SerializableMetadataValue(value);
        }

        [DataMember(Name = "props", EmitDefaultValue = false, IsRequired = false, Order=1000)]
        [XmlElement(ElementName="p", IsNullable=true, Order=1000)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SerializableMetadataPropertyCollection SerializedProperties
        {
            get
            {
                if ((this.Properties != null) && (!this.Properties.IsEmpty))
                {
                    // An empty property set is reported as null, so EmitDefaultValue=false leaves
                    // the "props" element out of the DataContract output.
                    return this.Properties;
                }
                return null;
            }
            set
            {
                // Incoming items are added to the existing Properties collection, whose name check
                // drops later duplicates.
                foreach (var item in value)
                {
                    this.Properties.Add(item);
                }
            }
        }
    }
}

/*
 * Models one node of a property tree sent with a policy request: a name, a string value and child
 * nodes. Each node also keeps a link to its parent, so it can build a dotted full name such as
 * A.B.C. Trees are built through the constructors, either by hand or from serialized metadata. The
 * metadata path either copies every property or, given a schema view, keeps only the properties
 * the schema knows and converts their values by item type. Assigning SubProperties links each
 * child back to its parent. Values lose unpaired UTF-16 surrogates on set unless
 * ValueNoSanitization is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Schemas.Extensions;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.Policy;

namespace Nordato.Domain.Types
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/policy")]
    public class PolicyRequestProperty
    {
        /// <summary>
        /// Matches a high surrogate that is not followed by a low surrogate, or a low surrogate
        /// that is not preceded by a high one. Properly paired surrogates do not match and are
        /// kept.
        /// </summary>
        private static readonly Regex _invalidCharactersRegex = new Regex(@"([\uD800-\uDBFF](?![\uDC00-\uDFFF]))|((?<![\uD800-\uDBFF])[\uDC00-\uDFFF])");
        /// <summary>
        /// The parent link is not serialized; the SubProperties setter rebuilds it.
        /// </summary>
        private PolicyRequestProperty parentProperty;
        /// <summary>
        /// Caches FullName, where null means it must be rebuilt. It is cleared only when this
        /// node's own ParentProperty is assigned.
        /// </summary>
        private string fullName;
        private string _value;
        private IList<PolicyRequestProperty> subProperties;

        /// <summary>
        /// Name and Value stay null; only the child list is created.
        /// </summary>
        public PolicyRequestProperty()
        {
            SubProperties = new List<PolicyRequestProperty>();
        }

        public PolicyRequestProperty(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            // An empty rather than null value makes TextRepresentation print "Name=" for this
            // node.
            Value = string.Empty;
            SubProperties = new List<PolicyRequestProperty>();
        }

        public PolicyRequestProperty(string name, string value, List<PolicyRequestProperty> subProperties)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Value = value ?? throw new ArgumentNullException(nameof(value));
            // A given list is used directly rather than copied, and the setter makes this node the
            // parent of its current items.
            SubProperties = subProperties ?? new List<PolicyRequestProperty>();
        }

        public PolicyRequestProperty(string name, List<PolicyRequestProperty> subProperties)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Value = string.Empty;
            SubProperties = subProperties ?? new List<PolicyRequestProperty>();
        }

        public PolicyRequestProperty(SchemaView view, SerializableMetadata metadata)
        {
            // The root is always named Metadata and its Value stays null, so its text line carries
            // no "=".
            Name = "Metadata";
            SubProperties = new List<PolicyRequestProperty>();
            // Builds the children starting from an empty path, and only for properties the schema
            // view can find.
            FillProperties(view, new MetaPath(), metadata, SubProperties);
        }

        public PolicyRequestProperty(string name, SerializableMetadata metadata)
        {
            // Unlike the other named constructors, this one accepts a null name.
            Name = name;
            SubProperties = new List<PolicyRequestProperty>();

            if (metadata != null)
            {
                // Fill adds children straight to the list, so their ParentProperty stays unset.
                // FormatAsTextRepresentation builds names through GetChildParentMappings rather
                // than through the parent chain.
                Fill(this, metadata.Properties);
            }
        }

        public PolicyRequestProperty(string name, string value)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Value = value ?? throw new ArgumentNullException(nameof(value));
            SubProperties = new List<PolicyRequestProperty>();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PolicyRequestProperty other))
            {
                return false;
            }

            // If this node has a parent, the other node must also have one, and both parents must
            // have the same full name.
            if (ParentProperty != null)
            {
                if (other.ParentProperty != null)
                {
                    if (ParentProperty.FullName != other.ParentProperty.FullName)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return (this.FullName == other.FullName)
                && (this.Value == other.Value);
        }

        public override int GetHashCode()
        {
            // Hashing on FullName alone is consistent with Equals, because nodes that are equal
            // always have equal full names.
            return FullName == null ? 0 : FullName.GetHashCode();
        }

        /// <summary>
        /// Returns this property and all it's children in text format.
        /// e.g. 
        /// Classification.AIP.IsClassified=True
        /// Classification.AIP.Protect=True
        /// etc...
        /// </summary>
        [IgnoreDataMember]
        public string TextRepresentation
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Writes this node and all of its descendants, one line each.
                FormatAsTextRepresentation(this, builder);
                return builder.ToString();
            }
        }

        public override string ToString()
        {
            return FullName + " = " + Value;
        }

        [IgnoreDataMember]
        public PolicyRequestProperty ParentProperty
        {
            get
            {
                return parentProperty;
            }

            set
            {
                parentProperty = value;
                // Clears the cached full name so the next read rebuilds it along the new parent
                // chain.
                fullName = null;
            }
        }

        /// <summary>
        /// Gets the full name of this property,
        /// returned in the form "Classification.AIP.IsClassified";
        /// </summary>
        [IgnoreDataMember]
        public string FullName
        {
            get
            {
                if (fullName == null)
                {
                    string name = Name;
                    PolicyRequestProperty parent = this;
                    // Walks up to the root and puts each ancestor's name in front. For C under B
                    // under A, the loop gives B.C and then A.B.C.
                    while (parent.ParentProperty != null)
                    {
                        parent = parent.ParentProperty;
                        name = parent.Name + "." + name;
                    }
                    fullName = name;
                }
                return fullName;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Unpaired surrogates are removed before the value is stored.
                _value = StripInvalidUnicodeCharacters(value);
            }
        }

        /// <summary>
        /// Reads and writes the raw field without stripping anything, and is not a data member.
        /// </summary>
        public string ValueNoSanitization
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        [DataMember]
        public IList<PolicyRequestProperty> SubProperties
        {
            get
            {
                return subProperties;
            }

            set
            {
                subProperties = value;
                // When the serializer assigns the list, this rebuilds the parent links. Only items
                // present at assignment are linked; items added later with Add get no parent.
                RestoreParentReferences(this, subProperties);
            }
        }

        /// <summary>
        /// Finds the policy request property with given the full name.
        /// Example format: Classification.GCONLY.QualifyHeader
        /// </summary>
        public PolicyRequestProperty Find(string fullName)
        {
            // Path parsing and searching are handled by PolicyPropertyPath, starting from this
            // node.
            return PolicyPropertyPath.Find(this, fullName);
        }

        /// <summary>
        /// Assigns a value for property with given the name of the property. 
        /// You can also add a new property
        /// </summary>
        /// <param name="fullName"> The full name </param>
        /// <param name="value"> The value </param>
        /// <param name="createPropertyIfNotExist">
        /// true : if the  property does not exist, create it
        /// false: if the  property does not exist, don't do anything
        /// </param>
        public void SetValueForNamedProperty(string fullName, string value, bool createPropertyIfNotExist = false)
        {
            PolicyPropertyPath.SetValue(this, fullName, value, createPropertyIfNotExist);
        }

        #region Static Converter Methods

        internal static void FormatAsTextRepresentation(PolicyRequestProperty property, StringBuilder sb)
        {
            // The child-parent map is built once and then used to name every node in the walk.
            var childParentMappings = property.GetChildParentMappings();
            foreach (var p in property.Recurse(n => n.SubProperties))
            {
                sb.Append(p.GetFullName(childParentMappings));

                // A node with a null value prints only its name, with no "=".
                if (p.Value != null)
                {
                    sb.Append("=" + p.Value);
                }

                // Each line ends with CRLF, including the last one.
                sb.Append("\r\n");
            }
        }

        internal static void RestoreParentReferences(PolicyRequestProperty parentProperty, IList<PolicyRequestProperty> children)
        {
            // A null child list is ignored.
            if (children != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].ParentProperty = parentProperty;
                }
            }
        }

        /// <summary>
        /// Copies every metadata property with no schema filtering and recurses into nested
        /// properties. Multiple values are joined with ";", so text values a and b give "a;b".
        /// </summary>
        internal static void Fill(PolicyRequestProperty policyRequestProperty, SerializableMetadataPropertyCollection properties)
        {
            foreach (var property in properties)
            {
                PolicyRequestProperty propertyToAdd = new PolicyRequestProperty(property.Name);

                if (property.Values != null)
                {
                    // An empty Values collection gives an empty string.
                    propertyToAdd.Value = string.Join(";", property.Values.Select(n => n.ValueAsText));
                }

                policyRequestProperty.SubProperties.Add(propertyToAdd);

                if (property.Properties != null)
                {
                    Fill(propertyToAdd, property.Properties);
                }
            }
        }

        /// <summary>
        /// A property that the view does not find at its path is dropped together with all of its
        /// children, and the path grows one name per level.
        /// </summary>
        private void FillProperties(SchemaView view, MetaPath path, SerializableMetadataBase metadata, IList<PolicyRequestProperty> collection)
        {
            foreach (var property in metadata.Properties)
            {
                MetaPath subPath = path + property.Name;
                SchemaViewNode metaPropertySchemaView = view.Find(subPath);
                if (metaPropertySchemaView != null)
                {
                    PolicyRequestProperty propertyToAdd = new PolicyRequestProperty(property.Name);

                    // With no values, Value stays the empty string set by the name constructor.
                    if (property.Values != null && property.Values.Any())
                    {
                        propertyToAdd.Value = ConvertToPolicyPropertyValues(metaPropertySchemaView.SchemaItem.ItemType, property.Values.Select(smv => smv.Value));
                    }

                    if (property.Properties.Any())
                    {
                        FillProperties(view, subPath, property, propertyToAdd.SubProperties);
                    }

                    collection.Add(propertyToAdd);
                }
            }
        }

        private string ConvertToPolicyPropertyValues(ItemType itemType, IEnumerable<object> metadataValues)
        {
            // The flag stays true until the first value is written, so ";" goes only between
            // values. Null values are skipped and add no separator.
            bool addedValue = true;
            var sb = new StringBuilder();
            foreach (var value in metadataValues)
            {
                if (value != null)
                {
                    string metaFieldValue;
                    object convertedValue;
                    if (value is string valueAsString)
                    {
                        if (itemType is DateFieldType)
                        {
                            // If there is an individual result and a collection of results, the values might come back like this:
                            // "1899-12-30 00:00:00,2012-01-30 00:00:00". Lets pluck off everything before the comma if that's the case.
                            var commaIndex = valueAsString.IndexOf(",", StringComparison.OrdinalIgnoreCase);
                            // Only the first comma counts, so "a,b,c" becomes "b,c".
                            if (commaIndex >= 0)
                            {
                                valueAsString = valueAsString.Substring(commaIndex + 1);
                            }
                        }
                        // The success flag from TryParse is ignored, and whatever it puts in the
                        // out value is used.
                        itemType.TryParse(valueAsString, out convertedValue);
                    }
                    else
                    {
                        convertedValue = value;
                    }

                    if (convertedValue is DateTime)
                    {
                        // The round-trip "o" format keeps full precision, for example
                        // 2012-01-30T00:00:00.0000000 followed by any kind suffix.
                        metaFieldValue = ((DateTime)convertedValue).ToString("o");
                    }
                    else
                    {
                        // Concatenating with an empty string turns a null converted value into an
                        // empty string instead of throwing.
                        metaFieldValue = string.Empty + convertedValue;
                    }

                    if (!addedValue)
                    {
                        sb.Append(";");
                    }
                    sb.Append(metaFieldValue);
                    addedValue = false;
                }
            }
            return sb.ToString();
        }

        private static string StripInvalidUnicodeCharacters(string str)
        {
            // Null and empty strings are returned unchanged.
            return string.IsNullOrEmpty(str) ? str : _invalidCharactersRegex.Replace(str, "");
        }

        #endregion
    }
}

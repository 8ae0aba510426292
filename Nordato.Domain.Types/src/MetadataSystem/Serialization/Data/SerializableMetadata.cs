/*
 * Root metadata element, serialized either by XmlSerializer or as a data contract, holding a
 * tracking Guid and the property tree inherited from SerializableMetadataBase. Properties itself
 * is hidden from both serializers; SerializedProperties is the member they read and write, and
 * ToString renders the whole object through UserStringMetadataStringParser.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.MetadataStringParsers;
using System.ComponentModel;

namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    [Serializable]
    [XmlRoot(ElementName = "metadata", Namespace = "http://nordato.example/ent/x/1/Metadata")]
    [DataContract(Name = "metadata", Namespace = "http://nordato.example/ent/ws/1/d/metadata")]
    public sealed class SerializableMetadata : SerializableMetadataBase, IMetadataContainer
    {
        /// <summary>
        /// Assigns a new tracking id every time; XmlSerializer calls this constructor, and an id
        /// attribute in the input then overwrites it.
        /// </summary>
        public SerializableMetadata()
        {
            TrackingId = Guid.NewGuid();
        }

        public SerializableMetadata(bool generateTrackingId)
        {
            if (generateTrackingId)
            {
                // explicitly don't create a tracking id unless asked to
                TrackingId = Guid.NewGuid();
            }
        }

        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false, Order = 0)]
        [XmlAttribute(AttributeName = "id")]
        public Guid TrackingId { get; set; }

        [XmlIgnore]
        public new SerializableMetadataPropertyCollection Properties
        {
            get { return base.Properties; }
            set { base.Properties = value; }
        }

        /// <summary>
        /// A new parser is created for each call.
        /// </summary>
        private string TextRepresentation
        {
            get
            {
                var parser = new UserStringMetadataStringParser();
                return parser.Serialize(this);
            }
        }

        public override string ToString()
        {
            return TextRepresentation;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DataMember(IsRequired = false, EmitDefaultValue = false, Name = "props", Order = 1000)]
        [XmlElement(ElementName = "p", Order = 1000, IsNullable = true)]
        public SerializableMetadataPropertyCollection SerializedProperties
        {
            // Returns null for an empty collection so that EmitDefaultValue = false drops the
            // member instead of writing an empty one.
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
                // Copies into the existing collection. Properties only accepts a value when none exists
                // yet, so the items are added to the collection rather than assigning a new one.
                foreach (SerializableMetadataProperty p in value)
                {
                    Properties.Add(p);
                }
            }
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    /// <summary>
    /// Mirrors the thick client's METADATA_PROPERTY Enum; defines the types of properties that a given user-defined property can represent
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum PropertyType
    {
        /// <summary>
        /// The property is a "Group", which consists of other properties
        /// </summary>
        [EnumMember]
        Group, 

        /// <summary>
        /// The property is a user-defined string property
        /// </summary>
        [EnumMember]
        String, 

        /// <summary>
        /// The property is a user-defined list property
        /// </summary>
        [EnumMember]
        List,

        [EnumMember]
        Boolean,

        [EnumMember]
        Composite,

        [EnumMember]
        Container,

        [EnumMember]
        CustomList,

        [EnumMember]
        Enum,

        [EnumMember]
        EventData,

        [EnumMember]
        Inline,

        [EnumMember]
        Metadata,

        [EnumMember]
        NordatoAttribute,

        [EnumMember]
        NordatoClass,

        [EnumMember]
        NotSet,

        [EnumMember]
        OptionList,

        [EnumMember]
        System,

        [EnumMember]
        Undefined,

        /// <summary>
        /// Another spelling callers use; not a data contract member, so never serialized.
        /// </summary>
        Bool = Boolean
    }
}

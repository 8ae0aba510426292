using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the type of configuration setting
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum ConfigurationSettingType
    {
        /// <summary>
        /// An untyped string/text value.
        /// </summary>
        [EnumMember]
        [Description("String")]
        String,

        /// <summary>
        /// A true/false boolean value.
        /// </summary>
        [EnumMember]
        [Description("Boolean")]
        Bool,

        /// <summary>
        /// A decimal value.
        /// </summary>
        [EnumMember]
        [Description("Numeric")]
        Numeric,

        /// <summary>
        /// An integer value.
        /// </summary>
        [EnumMember]
        [Description("Integer")]
        Int,

        /// <summary>
        /// A multilingual string/text value.
        /// </summary>
        [EnumMember]
        [Description("Multilingual String")]
        Multilingual,

        /// <summary>
        /// A valid URI
        /// </summary>
        [EnumMember]
        [Description("URI")]
        Uri,

        /// <summary>
        /// A block of Html/XML content.
        /// </summary>
        [EnumMember]
        [Description("HTML")]
        Html,

        /// <summary>
        /// A selection from a discrete list of values.
        /// </summary>
        [EnumMember]
        [Description("Enum")]
        Enum,

        /// <summary>
        /// A multi-selection from a discrete list of values
        /// </summary>
        [EnumMember]
        [Description("Multi-Select Enum")]
        EnumMulti,

        /// <summary>
        /// An XML block (with optional XSD validation) representing a metdata schema.
        /// </summary>
        [EnumMember]
        [Description("Schema View")]
        SchemaView,

        /// <summary>
        /// A selection representing a date and time
        /// </summary>
        [EnumMember]
        [Description("DateTime")]
        DateTime,

        /// <summary>
        /// A selection representing a date
        /// </summary>
        [EnumMember]
        [Description("Date")]
        Date,

        /// <summary>
        /// A selection representing a time
        /// </summary>
        [EnumMember]
        [Description("Time")]
        Time,


        /// <summary>
        /// A  selectable set of NORDATO product features.
        /// </summary>
        [EnumMember]
        [Description("Feature List")]
        FeatureList
    }
}

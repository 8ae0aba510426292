using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    /// <summary>
    /// Members are implicitly numbered from 0; serialization is by name, so append new modes at the
    /// end.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum UiDisplayMode
    {
        [EnumMember]
        String,

        [EnumMember]
        MultilineString,

        [EnumMember]
        Uri,

        [EnumMember]
        Html,

        [EnumMember]
        Enum,

        [EnumMember]
        EnumMulti,

        [EnumMember]
        Collection,

        [EnumMember]
        Metadata,

        [EnumMember]
        Hidden,

        [EnumMember]
        Color,

        [EnumMember]
        Number,

        [EnumMember]
        Topic,

        [EnumMember]
        NotificationProperties,

        [EnumMember]
        Date
    }
}

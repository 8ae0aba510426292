using Nordato.Domain.Types.Licensing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Specifies the type of UI for a Justification selction. For example, a Dropdown box or a Text Box
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public enum JustificationUiSelectionTypes
    {
        /// <summary>
        /// DropdownBox
        /// </summary>
        [EnumMember]
        [Description("Dropdown List")]
        DropdownList,

        /// <summary>
        /// TextBox
        /// </summary>
        [EnumMember]
        [Description("Text Entry")]
        TextEntry,

        // Other names callers use; not data contract members, so never serialized.
        Dropdown = DropdownList,
        Text = TextEntry
    }

}

/*
 * Names how a value is shown or edited in a user interface, serialized by member name. Each
 * member's number is its position: String is 0, so an unset field reads as String, and the
 * appended modes run from Administrator = 14 onward, which puts None at 34, not zero.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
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
        Date,

        // Modes callers name beyond the ones above, appended so existing values stay.
        [EnumMember]
        Administrator,
        [EnumMember]
        Advanced,
        [EnumMember]
        Blank,
        [EnumMember]
        ByCheckBox,
        [EnumMember]
        ByMultiSelectionList,
        [EnumMember]
        ByRow,
        [EnumMember]
        CheckBox,
        [EnumMember]
        ColorSwatch,
        [EnumMember]
        ComboBox,
        [EnumMember]
        DropDown,
        [EnumMember]
        DropDownComplex,
        [EnumMember]
        DropDownList,
        [EnumMember]
        Edit,
        [EnumMember]
        FreeText,
        [EnumMember]
        HiddenValue,
        [EnumMember]
        KeyValueTextArea,
        [EnumMember]
        List,
        [EnumMember]
        LongString,
        /// <summary>
        /// MultiLineText (32) is a separate member from MultilineString (1), and the two are not
        /// aliases.
        /// </summary>
        [EnumMember]
        MultiLineText,
        [EnumMember]
        MultiSelect,
        [EnumMember]
        None,
        [EnumMember]
        NumericTextBox,
        [EnumMember]
        Optional,
        [EnumMember]
        PlainText,
        [EnumMember]
        RadConfigurationMetaData,
        [EnumMember]
        RadioButton,
        [EnumMember]
        Required,
        [EnumMember]
        Selection,
        [EnumMember]
        Sentence,
        [EnumMember]
        Single,
        [EnumMember]
        Text,
        [EnumMember]
        TextArea,
        [EnumMember]
        TextBox,
        [EnumMember]
        ViewOnly,

        // Other spellings callers use; not data contract members, so never serialized.
        Dropdown = DropDown,
        /// <summary>
        /// Textbox and Dropdown share the values of TextBox and DropDown, so Enum.Parse accepts
        /// both spellings with or without ignoreCase. With two names on one value, ToString may
        /// return either name.
        /// </summary>
        Textbox = TextBox
    }
}

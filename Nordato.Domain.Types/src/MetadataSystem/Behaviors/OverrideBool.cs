using System.Linq;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Values that define how metadata properties can be overriden when that metadata is
    /// being recalled in the recent files feature, or when it being copied from one file
    /// to another as a source body fix, quick classificaiton, or the results of a recent
    /// files selection.  The semantics attached to the states are as follows.  If the
    /// setting is True, then the property will be overriden to true under all circumstances.
    /// If the setting is False then the property will stay with its original meaning.
    /// if the value is not set, then the property will allow the user to choose its value,
    /// by default falling back to the original value if it can not be determined. 
    /// </summary>
    public enum OverrideBool
    {
        /// <summary>
        /// The value is not set directive determining true / false state, allowing the property
        /// to be overridden by the user.  Default to the original value when not set
        /// in metadata.
        /// </summary>
        NotSet,

        /// <summary>
        /// The value is set to false, indicating that the property should retain its existing
        /// false state under all circumstances.
        /// </summary>
        False,

        /// <summary>
        /// The value is set to true, indicating that the property should be override to true 
        /// under all circumstances.
        /// </summary>
        True
    }
}

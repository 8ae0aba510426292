using System.Linq;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Values determining how policy specified dates should be interpreted on metadata that has being removed
    /// from the BLOB and redisplayed, such as recent files.
    /// </summary>
    public enum OffsetType
    {
        /// <summary>
        /// No date offset is applied.  The user specified as user specified and system
        /// specified date properties retain their original value.
        /// </summary>
        None,
        
        /// <summary>
        /// Applies a date offset from the current day to a user selectable date properties
        /// </summary>
        Days,

        /// <summary>
        /// Applies a date offset from the current day to a user selectable date properties
        /// </summary>
        Years,

        /// <summary>
        /// The base date is kept and the user may change it; no offset is applied.
        /// </summary>
        UserInput
    }
}

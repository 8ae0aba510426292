using System.ComponentModel;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
    /// <summary>
    /// Provides an enumeration of control styles allowed for a property assignment in a <see cref="SchemaView" />.
    /// </summary>
    public enum ControlStyle
    {
        /// <summary>
        /// Available single control style
        /// </summary>
        [Description("Default")]
        Default = 0,

        /// <summary>
        /// Available Combobox style
        /// </summary>
        [Description("One Click")]
        OneClick = 1,

        // Other names callers use for the styles above.
        Normal = Default,
        ToggleButtons = OneClick,
    }
}

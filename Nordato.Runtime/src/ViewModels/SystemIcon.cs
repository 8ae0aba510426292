using Nordato.Runtime.Ui;

namespace Nordato.Runtime.ViewModels
{
    /// <summary>
    /// Defines a system icon constant that can be displayed to the user.
    /// </summary>
    public enum SystemIcon
    {
        /// <summary>An application system icon.</summary>
        Application,
        /// <summary>An asterisk system icon—for example, the icon displayed when messages are displayed.</summary>
        Asterisk,
        /// <summary>An error system icon—for example, the icon displayed when error messages are displayed.</summary>
        Error,
        /// <summary>A hand system icon—for example, the icon displayed when critical error messages are displayed.</summary>
        Hand,
        /// <summary>An information system icon—an "i" in a white circle with a blue background.</summary>
        Information,
        /// <summary>A question mark system icon.</summary>
        Question,
        /// <summary>An exclamation point system icon—for example, the icon displayed when warning messages are displayed.</summary>
        Warning
    }
}

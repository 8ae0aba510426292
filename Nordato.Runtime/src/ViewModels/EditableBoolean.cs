/*
 * A boolean value with change notification and a display caption.
 */
namespace Nordato.Runtime.ViewModels
{
    public class EditableBoolean : NotifyingValue<bool>
    {
        public string Caption { get; set; }
    }
}

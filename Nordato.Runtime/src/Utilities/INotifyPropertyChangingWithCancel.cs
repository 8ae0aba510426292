namespace Nordato.Runtime.Utilities
{
    /// <summary>
    /// A method prototype for a handler for the
    /// <see cref="INotifyPropertyChangingWithCancel.PropertyChanging"/>
    /// event.
    /// </summary>
    /// <param name="sender">The <see cref="INotifyPropertyChangingWithCancel"/> initiating
    /// the property change process.</param>
    /// <param name="e">The event arguments that describe the property change.</param>
    public delegate void PropertyChangingWithCancelHandler(object sender, PropertyChangingWithCancelEventArgs e);
    
    /// <summary>
    /// Defines a contract for a class that raises a cancelable
    /// event before its properties change.
    /// </summary>
    public interface INotifyPropertyChangingWithCancel
    {
        /// <summary>
        /// Raised before a property changes; provides support for 
        /// cancellation.
        /// </summary>
        event PropertyChangingWithCancelHandler PropertyChanging;
    }
}

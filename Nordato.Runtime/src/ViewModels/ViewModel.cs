/*
 * Base for view models; raises PropertyChanged with the property name that callers pass in.
 */
namespace Nordato.Runtime.ViewModels
{
    using System.ComponentModel;

    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // No event arguments are created when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, args);
            }
        }
    }
}

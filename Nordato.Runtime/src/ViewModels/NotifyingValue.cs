/*
 * View model that wraps a single value of type T and notifies on each assignment to Value; any T
 * converts implicitly into a new wrapper.
 */
namespace Nordato.Runtime.ViewModels
{
    using System.Linq.Expressions;

    public class NotifyingValue<T> :
        ViewModel
    {
        private T value;

        public NotifyingValue()
            : this(default(T))
        {
        }

        public NotifyingValue(T initialValue)
        {
            this.value = initialValue;
        }

        public T Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
                // Notifies on every assignment, including when the value is equal to the old one.
                this.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Creates a new wrapper, so assigning a bare T to a NotifyingValue&lt;T&gt; property
        /// replaces the object; bindings to the old instance see no change.
        /// </summary>
        public static implicit operator NotifyingValue<T>(T value)
        {
            return new NotifyingValue<T>(value);
        }
    }
}

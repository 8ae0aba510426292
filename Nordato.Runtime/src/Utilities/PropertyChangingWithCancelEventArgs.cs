/*
 * Event arguments that name a changing property and let handlers cancel the change.
 */
namespace Nordato.Runtime.Utilities
{
    using System;
    public class PropertyChangingWithCancelEventArgs : EventArgs
    {
        public PropertyChangingWithCancelEventArgs(string propertyName)
        {
            this.PropertyName = propertyName;
        }

        private bool isCancelled;

        public bool IsCancelled
        {
            get { return isCancelled; }
            // OR-assignment keeps a cancellation in place: once a handler sets true, a later false
            // has no effect.
            set { isCancelled |= value; }
        }

        public string PropertyName { get; private set; }
    }
}

using System;

namespace Nordato.Domain.Types.Helpers
{
    /// <summary>
    /// A typed weak reference: holds its target without keeping it alive.
    /// </summary>
    public class WeakReference<T> where T : class
    {
        private readonly WeakReference reference;

        public WeakReference(T target)
        {
            reference = new WeakReference(target);
        }

        public bool IsAlive
        {
            get { return reference.IsAlive; }
        }

        /// <summary>
        /// Null once the target has been collected.
        /// </summary>
        public T Target
        {
            get { return reference.Target as T; }
        }

        public static implicit operator WeakReference<T>(T target)
        {
            return new WeakReference<T>(target);
        }
    }
}

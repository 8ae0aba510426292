/*
 * Wraps a Unity container for resolving services, with a lock that stops further registrations.
 * AddTypes registers concrete types under themselves and all their interfaces as
 * container-controlled singletons. RegisterType and RegisterSingleton cover mapped and instance
 * registrations. After Lock, AddTypes quietly does nothing and RegisterSingleton throws. Dispose
 * runs the OnDisposing listeners under a lock and then disposes the Unity container.
 */
namespace Nordato.Runtime
{
    using System;
    using System.Collections.Generic;

    using Unity;
    using Unity.Lifetime;

    using Nordato.Domain.Types.Extensions;
    using Nordato.Domain.Types.Helpers;

    /// <summary>
    /// Represents a Light IoC Container provided to allow the options to use 
    /// Loose Coupling to enable unit testing of our applications/libraries
    /// </summary>
    public class NordatoRuntimeContainer : IDisposable
    {
        #region Fields and Properties

        private readonly UnityContainer container;
        private bool isDisposed;
        /// <summary>
        /// Set by Lock and never cleared. AddTypes and RegisterSingleton consult it; RegisterType
        /// does not.
        /// </summary>
        private bool isLocked;

        /// <summary>
        /// Serialises Dispose, so concurrent calls run the listeners and the container disposal at
        /// most once.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Kept as a list so that remove can drop every copy of a handler.
        /// </summary>
        private readonly List<EventHandler> disposeListeners = new List<EventHandler>();

        #endregion


        #region Constructors

        public NordatoRuntimeContainer()
        {
            this.container = new UnityContainer();
        }

        /// <summary>
        /// Runs Dispose(false), which neither disposes the container nor calls the listeners.
        /// </summary>
        ~NordatoRuntimeContainer()
        {
            this.Dispose(false);
        }

        #endregion

        public event EventHandler OnDisposing
        {
            add
            {
                disposeListeners.Add(value);
            }

            remove
            {
                // Removes every occurrence of the handler, whereas an ordinary event removal drops
                // only the last matching one.
                disposeListeners.RemoveAll(n => n.Equals(value));
            }
        }

        public T Get<T>() where T : class
        {
            return this.container.Resolve<T>();
        }

        /// <summary>
        /// Unity's ResolveAll returns only named registrations, such as the named policy extensions
        /// in NordatoServices.
        /// </summary>
        public IEnumerable<T> GetAll<T>() where T : class
        {
            return this.container.ResolveAll<T>();
        }

        public void Dispose()
        {
            lock (syncLock)
            {
                if (!isDisposed)
                {
                    // Listeners run before the container is disposed, so they can still resolve
                    // services.
                    foreach (var d in disposeListeners)
                    {
                        d.Invoke(this, EventArgs.Empty);
                    }

                    this.Dispose(true);
                    GC.SuppressFinalize(this);

                    // Set only after everything succeeds; if a listener or the container throws, a
                    // later Dispose runs the whole sequence again.
                    this.isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Returns the container for chaining, and does nothing when locked.
        /// </summary>
        public NordatoRuntimeContainer AddTypes(params Type[] types)
        {
            if (!this.isLocked)
            {
                foreach (Type t in types)
                {
                    var interfaces = t.GetInterfaces();

                    this.container.RegisterType(t, new ContainerControlledLifetimeManager());
                    foreach (var i in interfaces)
                    {
                        this.container.RegisterType(i, t, new ContainerControlledLifetimeManager());
                    }
                }
            }

            return this;
        }

        public void RegisterType<TKey, TType>(bool asSharedInstance = false, string instanceName = null)
            where TType : TKey
        {
            if (instanceName == null)
            {
                // A null lifetime manager leaves Unity's default transient lifetime, so every
                // resolve builds a new instance; shared gives one instance per container.
                this.container.RegisterType<TKey, TType>(asSharedInstance ? new ContainerControlledLifetimeManager() : null);
            }
            else
            {
                // The registration is stored under instanceName, so GetAll<TKey> can find it.
                this.container.RegisterType<TKey, TType>(instanceName, asSharedInstance ? new ContainerControlledLifetimeManager() : null);
            }
        }

        public void RegisterSingleton(Type type, object instance)
        {
            instance.CheckNotNull("instance");

            // Unlike AddTypes, a locked container makes this throw instead of being ignored.
            if (this.isLocked)
            {
                throw new SystemException("Instances cannot be registered after initialization");
            }

            this.container.RegisterInstance(type, instance, new ContainerControlledLifetimeManager());
        }

        public void Lock()
        {
            this.isLocked = true;
        }


        /// <summary>
        /// The Unity container is disposed only on the disposing path, never from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.container.Dispose();
            }
        }
    }
}

/*
 * Static helpers that register cache, directory, licensing, logging and remote-desktop services in
 * a Unity container. Each InjectionConstructor names the parameters to resolve, so those types
 * must be registered by the time Resolve runs, not when the registration is made. Most services
 * here need ICacheManager, which only Cache supplies. ContainerControlledLifetimeManager gives one
 * instance per container; registrations without a lifetime manager build a new object on each
 * resolve.
 */
using System.Collections.Generic;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Nordato.Common;
using Nordato.Common.Cache;
using Nordato.Common.Threading;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Types;
using Nordato.Common.Logging;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Cache.RecipientCache;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Common.Network;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Common.Security;
using Nordato.Domain.Types.ActiveDirectory;
using Group = Nordato.Domain.Types.ActiveDirectory.Group;

namespace Nordato.Domain.Common
{
    public static class DependencyRegistration
    {
        public static class Register
        {
            /// <summary>
            /// Injects the shared ICacheManager and the singleton IPersistedCacheManager; both must
            /// be registered before this type is resolved.
            /// </summary>
            public static void RecipientCacheManager(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IRecipientCacheManager, RecipientCacheManager>(
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>(),
                        new ResolvedParameter<IPersistedCacheManager>())
                    );
            }
            /// <summary>
            /// Only ICacheManager is injected, so this registration depends on Cache alone.
            /// </summary>
            public static void UserCacheManager(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IUserCacheManager, UserCacheManager>(
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>())
                    );
            }
            /// <summary>
            /// One persisted cache per container; the recipient, login-user and group-identifier
            /// cache managers all receive this same instance.
            /// </summary>
            public static void PersistedCacheManager(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IPersistedCacheManager, PersistedCacheManager>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>())
                    );
            }
            /// <summary>
            /// No InjectionConstructor is given, so Unity chooses the constructor by its own rules;
            /// there is one instance per container.
            /// </summary>
            public static void RemoteDesktopServices(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IRemoteDesktopServices, RemoteDesktopServices>(new ContainerControlledLifetimeManager());
            }
            /// <summary>
            /// The caller builds the cache manager; RegisterInstance hands that same object to
            /// every resolve of ICacheManager.
            /// </summary>
            public static void Cache(IUnityContainer unityContainer, CacheManager cacheManager)
            {
                unityContainer.RegisterInstance<ICacheManager>(cacheManager);
            }
            /// <summary>
            /// Registered under its concrete type, with a single instance created here at
            /// registration time.
            /// </summary>
            public static void LicenseSettings(IUnityContainer unityContainer)
            {
                unityContainer.RegisterInstance(new LicenseSettings());
            }
            /// <summary>
            /// Both factories are transient, so each resolve builds a new factory.
            /// </summary>
            public static void DefaultLoggers(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<ILoggerFactory<IDefaultLogger>, DefaultLoggerFactory>();
                unityContainer.RegisterType<ILoggerFactory<IRequestLogger>, RequestLoggerFactory>();
            }

            /// <summary>
            /// ActiveDirectoryCacheManager also needs IRecipientCacheManager, IUserCacheManager and
            /// IRemoteDesktopServices from the other methods here, plus ICacheManager from Cache.
            /// The order of those calls does not matter, only that all of them run before
            /// resolving.
            /// </summary>
            public static void ActiveDirectory(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IActiveDirectoryCacheManager, ActiveDirectoryCacheManager>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>(), new ResolvedParameter<IActiveDirectoryConnectionFactory>(),
                        new ResolvedParameter<ILoginUserActiveDirectoryCacheManager>(),
                                new ResolvedParameter<IRecipientCacheManager>(),
                    new ResolvedParameter<IRemoteDesktopServices>(),
                new ResolvedParameter<IUserCacheManager>(), new ResolvedParameter<IExclusiveExecutionManager<IEnumerable<Group>>>()));

                // Transient, but every factory built gets the singleton connection execution
                // manager.
                unityContainer.RegisterType<IActiveDirectoryConnectionFactory, ActiveDirectoryConnectionFactory>(
                    new InjectionConstructor(new ResolvedParameter<ICacheManager>(), new ResolvedParameter<IExclusiveExecutionManager<IActiveDirectoryConnection>>()));

                // Singleton that holds the same IExclusiveExecutionManager<IEnumerable<Group>>
                // instance as both cache managers.
                unityContainer.RegisterType<IActiveDirectoryService, ActiveDirectoryService>(new ContainerControlledLifetimeManager(),
                    new InjectionConstructor(new ResolvedParameter<IActiveDirectoryCacheManager>(),
                        new ResolvedParameter<IActiveDirectoryConnectionFactory>(),
                        new ResolvedParameter<IExclusiveExecutionManager<IEnumerable<Group>>>()));

                // Transient, but the singleton ActiveDirectoryCacheManager keeps whichever
                // instance it received when it was first built.
                unityContainer.RegisterType<ILoginUserActiveDirectoryCacheManager, LoginUserActiveDirectoryCacheManager>(
                    new InjectionConstructor(new ResolvedParameter<IActiveDirectoryConnectionFactory>(),
                        new ResolvedParameter<IPersistedCacheManager>(),
                        new ResolvedParameter<IRemoteDesktopServices>(),
                new ResolvedParameter<IExclusiveExecutionManager<IEnumerable<Group>>>())
                    );

                // The two generic arguments give two separate singletons, one for connection work
                // and one for group work.
                unityContainer.RegisterType<IExclusiveExecutionManager<IActiveDirectoryConnection>,
                    ExclusiveExecutionManager<IActiveDirectoryConnection>>(new ContainerControlledLifetimeManager());

                unityContainer.RegisterType<IExclusiveExecutionManager<IEnumerable<Group>>,
                    ExclusiveExecutionManager<IEnumerable<Group>>>(new ContainerControlledLifetimeManager());
            }

            /// <summary>
            /// Receives the same per-container persisted cache as the other cache managers.
            /// </summary>
            public static void GroupSecurityIdentifierCacheManager(IUnityContainer unityContainer)
            {
                unityContainer.RegisterType<IGroupSecurityIdentifierCacheManager, GroupSecurityIdentifierCacheManager>(
                    new InjectionConstructor(new ResolvedParameter<IPersistedCacheManager>())
                    );
            }
        }
    }
}

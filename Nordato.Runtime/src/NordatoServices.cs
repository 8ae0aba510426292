/*
 * Adds typed properties for the runtime services on top of the container. Getters resolve from the
 * container, and setters register the given instance as a singleton, which throws once the
 * container is locked. The constructor can register default implementations: shared audit, data,
 * policy, metadata, value-provider, polling and monitoring services, two named policy extensions,
 * and a UI service that is loaded by name only if its assembly can be found.
 */
namespace Nordato.Runtime
{
    using System;

    using Nordato.Runtime.Audit;
    using Nordato.Runtime.Data;
    using Nordato.Runtime.MetadataSystem;
    using Nordato.Runtime.MetadataSystem.Data.SchemaSources;
    using Nordato.Runtime.MetadataSystem.Ui;
    using Nordato.Runtime.Monitoring;
    using Nordato.Runtime.Policy;
    using Nordato.Runtime.Policy.ServiceExtensions;
    using Nordato.Runtime.Ui;

    /// <summary>
    /// A simple Inversion of Control/Dependency Inversion container
    /// </summary>
    public class NordatoServices : NordatoRuntimeContainer, INordatoServiceHost
    {
        /// <summary>
        /// With registerDefaultTypes set to false, nothing is registered, and services must be
        /// supplied through the setters or registration methods.
        /// </summary>
        public NordatoServices(bool registerDefaultTypes = true)
        {
            if (registerDefaultTypes)
            {
                RegisterDefaultTypes();
            }
        }

        ~NordatoServices()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The DataService, MetadataService and SystemMonitor setters pass null on to
        /// RegisterSingleton; the UI, metadata UI, policy and audit setters skip null.
        /// </summary>
        public virtual IDataService DataService
        {
            get { return this.Get<IDataService>(); }
            set { RegisterSingleton(typeof(IDataService), value); }
        }


        public virtual IMetadataService MetadataService
        {
            get { return this.Get<IMetadataService>(); }
            set { RegisterSingleton(typeof(IMetadataService), value); }
        }


        public virtual IUiService UiService
        {
            get { return this.Get<IUiService>(); }
            set
            {
                // A null value is skipped, so any earlier registration stays in place.
                if (value != null)
                {
                    RegisterSingleton(typeof(IUiService), value);
                }
            }
        }


        public virtual IMetadataUiService MetadataUiService
        {
            get { return this.Get<IMetadataUiService>(); }
            set
            {
                if (value != null)
                {
                    RegisterSingleton(typeof(IMetadataUiService), value);
                }
            }
        }


        public virtual IPolicyService PolicyService
        {
            get { return this.Get<IPolicyService>(); }
            set
            {
                if (value != null)
                {
                    RegisterSingleton(typeof(IPolicyService), value);
                }
            }
        }


        public virtual IRuntimeAuditService AuditService
        {
            get { return this.Get<IRuntimeAuditService>(); }
            set
            {
                if (value != null)
                {
                    RegisterSingleton(typeof(IRuntimeAuditService), value);
                }
            }
        }


        public virtual ISystemMonitor SystemMonitor
        {
            get { return this.Get<ISystemMonitor>(); }
            set { RegisterSingleton(typeof(ISystemMonitor), value); }
        }


        private void RegisterDefaultTypes()
        {
            // Passing true gives one shared instance per container for each default service.
            this.RegisterType<IRuntimeAuditService, AuditLogClient>(true);
            this.RegisterType<IDataService, DataService>(true);

            // Extensions are registered transient and named after their class, so
            // GetAll<IRuntimePolicyExtension> returns both.
            this.RegisterType<IRuntimePolicyExtension, EnvironmentPropertiesExtension>(instanceName: typeof(EnvironmentPropertiesExtension).Name);
            this.RegisterType<IRuntimePolicyExtension, SystemNotificationsExtension>(instanceName: typeof(SystemNotificationsExtension).Name);
            this.RegisterType<IPolicyService, PolicyService>(true);

            this.RegisterType<IValueSetProvider, MetadataServiceValueProvider>(true);
            this.RegisterType<IMetadataService, MetadataService>(true);

            this.RegisterType<IPollingStrategy, EachTenSecondsForOneMinuteThenEachMinuteForNinePollingStrategy>(true);
            this.RegisterType<ISystemMonitor, SystemMonitor>(true);

            // throwOnError is false, so an assembly that cannot be loaded gives null and no UI
            // service is registered; AddTypes still takes effect here because Lock cannot have
            // been called yet.
            var uiServiceType = Type.GetType("Nordato.Ui.Wpf.Services.UiService,Nordato.Ui.Wpf", false);
            if (uiServiceType != null)
            {
                this.AddTypes(uiServiceType);
            }
        }
    }
}

/*
 * Object context for the local settings model, with a single LocalUserSettings set. As in
 * NordatoClientEntities, every constructor enables lazy loading, and the set is created on first
 * access and then cached.
 */
namespace Nordato.Domain.Client.Entities
{
    using System.Data.Entity;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    
    /// <summary>
    /// Object context for the local per-user settings store. It is separate from
    /// NordatoClientEntities and is configured by the connection string named NordatoClientLocal.
    /// </summary>
    public class NordatoClientLocal : ObjectContext
    {
        public NordatoClientLocal()
            : base("name=NordatoClientLocal", "NordatoClientLocal")
        {
    		 // Repeated in each constructor, so it applies however the context is built.
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
        public NordatoClientLocal(string connectionString)
            : base(connectionString, "NordatoClientLocal")
        {
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
        public NordatoClientLocal(EntityConnection connection)
            : base(connection, "NordatoClientLocal")
        {
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
    	private ObjectSet<LocalUserSetting> _LocalUserSettings;
        public ObjectSet<LocalUserSetting> LocalUserSettings
        {
            // The name LocalUserSettings has to match the entity set in the local model.
            get { return _LocalUserSettings  ?? (_LocalUserSettings = CreateObjectSet<LocalUserSetting>("LocalUserSettings")); }
        }
    
        public void AddToLocalUserSettings(LocalUserSetting localUserSetting)
        {
            // The entity is inserted at the next SaveChanges on this context.
            base.AddObject("LocalUserSettings", localUserSetting);    
        }
    }

}

/*
 * Object context for the NordatoClientModel. It exposes one ObjectSet and one AddTo method for
 * each entity set. Every constructor passes the container name NordatoClientEntities to the base
 * class and turns on lazy loading, so navigation properties such as
 * GlobalConfigContainer.SerializedGlobalConfigParts load on first access while the entity is
 * attached. Each set is created on first use and cached in its field. The AddTo methods add an
 * entity to the named set, to be inserted at the next SaveChanges.
 */
#pragma warning disable 1591

namespace Nordato.Domain.Client.Entities
{
    using System.Data.Entity;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    
    public class NordatoClientEntities : ObjectContext
    {
        /// <summary>
        /// Reads the connection string named NordatoClientEntities from the application
        /// configuration.
        /// </summary>
        public NordatoClientEntities()
            : base("name=NordatoClientEntities", "NordatoClientEntities")
        {
    		 // Set in each constructor. A new constructor has to repeat this line, or navigation
    		 // properties stay empty until they are loaded explicitly.
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// Takes a full entity connection string or a name= reference. The default container name
        /// is still NordatoClientEntities.
        /// </summary>
        public NordatoClientEntities(string connectionString)
            : base(connectionString, "NordatoClientEntities")
        {
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// Uses an existing EntityConnection.
        /// </summary>
        public NordatoClientEntities(EntityConnection connection)
            : base(connection, "NordatoClientEntities")
        {
    		 this.ContextOptions.LazyLoadingEnabled = true;
        }
    	/// <summary>
    	/// Cache for the set. The getter below fills it on first access and returns the same
    	/// instance afterwards.
    	/// </summary>
    	private ObjectSet<GlobalConfigContainer> _GlobalConfigContainers;
        public ObjectSet<GlobalConfigContainer> GlobalConfigContainers
        {
            // The string has to match the entity set name in the model. A mismatch only shows up
            // when the set is first requested.
            get { return _GlobalConfigContainers  ?? (_GlobalConfigContainers = CreateObjectSet<GlobalConfigContainer>("GlobalConfigContainers")); }
        }
    	private ObjectSet<Group> _Groups;
        public ObjectSet<Group> Groups
        {
            get { return _Groups  ?? (_Groups = CreateObjectSet<Group>("Groups")); }
        }
    	private ObjectSet<License> _Licenses;
        public ObjectSet<License> Licenses
        {
            get { return _Licenses  ?? (_Licenses = CreateObjectSet<License>("Licenses")); }
        }
    	private ObjectSet<User> _Users;
        public ObjectSet<User> Users
        {
            get { return _Users  ?? (_Users = CreateObjectSet<User>("Users")); }
        }
    	private ObjectSet<SerializedConfigPart> _SerializedConfigParts;
        public ObjectSet<SerializedConfigPart> SerializedConfigParts
        {
            get { return _SerializedConfigParts  ?? (_SerializedConfigParts = CreateObjectSet<SerializedConfigPart>("SerializedConfigParts")); }
        }
    	private ObjectSet<SerializedGlobalConfigPart> _SerializedGlobalConfigParts;
        public ObjectSet<SerializedGlobalConfigPart> SerializedGlobalConfigParts
        {
            get { return _SerializedGlobalConfigParts  ?? (_SerializedGlobalConfigParts = CreateObjectSet<SerializedGlobalConfigPart>("SerializedGlobalConfigParts")); }
        }
    	private ObjectSet<ConfigContainer> _ConfigContainers;
        public ObjectSet<ConfigContainer> ConfigContainers
        {
            get { return _ConfigContainers  ?? (_ConfigContainers = CreateObjectSet<ConfigContainer>("ConfigContainers")); }
        }
    	private ObjectSet<Icon> _Icons;
        public ObjectSet<Icon> Icons
        {
            get { return _Icons  ?? (_Icons = CreateObjectSet<Icon>("Icons")); }
        }
    	private ObjectSet<ServerSetup> _ServerSetups;
        public ObjectSet<ServerSetup> ServerSetups
        {
            get { return _ServerSetups  ?? (_ServerSetups = CreateObjectSet<ServerSetup>("ServerSetups")); }
        }
    
        /// <summary>
        /// AddObject selects the set by string name, so the name must match the one used by the
        /// GlobalConfigContainers property.
        /// </summary>
        public void AddToGlobalConfigContainers(GlobalConfigContainer globalConfigContainer)
        {
            base.AddObject("GlobalConfigContainers", globalConfigContainer);
        }
        public void AddToGroups(Group group)
        {
            base.AddObject("Groups", group);
        }
        public void AddToLicenses(License license)
        {
            base.AddObject("Licenses", license);
        }
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);    
        }
        public void AddToSerializedConfigParts(SerializedConfigPart serializedConfigPart)
        {
            base.AddObject("SerializedConfigParts", serializedConfigPart);    
        }
        public void AddToSerializedGlobalConfigParts(SerializedGlobalConfigPart serializedGlobalConfigPart)
        {
            // Adds a part on its own. A part reached through a container's
            // SerializedGlobalConfigParts collection can also be tracked through that
            // relationship.
            base.AddObject("SerializedGlobalConfigParts", serializedGlobalConfigPart);
        }
        public void AddToConfigContainers(ConfigContainer configContainer)
        {
            base.AddObject("ConfigContainers", configContainer);    
        }
        public void AddToIcons(Icon icon)
        {
            base.AddObject("Icons", icon);    
        }
        public void AddToServerSetups(ServerSetup serverSetup)
        {
            base.AddObject("ServerSetups", serverSetup);
        }
    }

}

/*
 * Holds one process-wide set of directory, cache, sync and timeout settings behind a lazily
 * created singleton. Most settings are a backing field paired with a flag. The setter stores the
 * value and raises the flag under one static lock, and the flag tells a caller whether the field
 * has been written, even when the written value equals the field's start value. No member clears a
 * flag, so once a setting is written it stays marked as set. Reads take no lock.
 */
namespace Nordato.Domain.Common.Global
{
    using System.Collections.Generic;

    public sealed class GlobalContext
    {
        /// <summary>
        /// Shared by singleton creation and every setter, so writes to different settings are also
        /// serialized against each other.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// volatile so that the unlocked first check in Instance sees an object fully published by
        /// another thread.
        /// </summary>
        private static volatile GlobalContext instance;

        /// <summary>
        /// Starts true, so before any write the getter already reports true while the paired flag
        /// still reads false.
        /// </summary>
        private bool globalCatalogForActiveDirectoryQueries = true;
        private bool globalCatalogForActiveDirectoryQueriesHasBeenSet = false;
        /// <summary>
        /// Starts empty, so callers learn whether a domain was stored from the flag, not from the
        /// string.
        /// </summary>
        private string domainForActiveDirectoryQueries = string.Empty;
        private bool domainForActiveDirectoryQueriesHasBeenSet = false;
        /// <summary>
        /// Has no paired flag, so its false start value can't be told apart from an explicit false.
        /// </summary>
        private bool hasSyncSucceeded = false;
        /// <summary>
        /// This field and the other value fields without initializers start at their type default,
        /// 0 or false, and their flags start false.
        /// </summary>
        private int syncIntervalQueries;
        private bool syncIntervalQueriesHasBeenSet;
        private bool recipientCacheRefreshIntervalHasBeenSet;
        /// <summary>
        /// Starts null, and the getter returns null until a window has been assigned.
        /// </summary>
        private RecipientCacheRefreshWindow recipientCacheRefreshWindow;
        private bool activeDirectoryTimeToIdleHasBeenSet;
        private int activeDirectoryTimeToIdle;
        private bool recipientCacheMaximumSizeMegabytesHasBeenSet;
        private int recipientCacheMaximumSizeMegabytes;
        private int loggedInUserCacheRefreshIntervalQueries = 0;
        private bool userCacheRefreshIntervalQueriesHasBeenSet = false;
        private int healthCheckIntervalQueries = 0;
        private bool healthCheckIntervalQueriesHasBeenSet = false;
        private int activeDirectoryTimeToDie = 0;
        private bool timeToDieQueriesHasBeenSet = false;
        private int persistenceCacheIntervalQueries;
        private bool persistenceCacheIntervalQueriesHasBeenSet;

        /// <summary>
        /// Starts as an empty list, not null, so the getter returns an empty list before any write.
        /// </summary>
        private List<string> activeDirectoryGroupAttributesQueries = new List<string>();
        private bool activeDirectoryGroupAttributeQueriesHasBeenSet = false;
        private List<string> activeDirectoryUserAttributesQueries = new List<string>();
        private bool activeDirectoryUserAttributeQueriesHasBeenSet = false;
        private int activeDirectoryClientTimeoutQueries;
        private bool activeDirectoryClientTimeoutQueriesHasBeenSet;
        private int directorySearcherClientTimeoutQueries;
        private bool directorySearcherClientTimeoutQueriesHasBeenSet;

        /// <summary>
        /// Private, so the only instance is the one created through Instance.
        /// </summary>
        private GlobalContext()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer test avoids the lock once the object exists, and the
        /// inner test stops two threads that both saw null from each creating an object.
        /// </summary>
        public static GlobalContext Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new GlobalContext();
                        }
                    }
                }
                return instance;
            }
        }

        public bool GlobalCatalogForActiveDirectoryQueries
        {
            get
            {
                return this.globalCatalogForActiveDirectoryQueries;
            }
            // Writes value and flag together inside the lock, so the flag reads true once this
            // setter returns.
            set
            {
                lock (SyncRoot)
                {
                    this.globalCatalogForActiveDirectoryQueries = value;
                    this.globalCatalogForActiveDirectoryQueriesHasBeenSet = true;
                }
            }
        }

        public bool GlobalCatalogForActiveDirectoryQueriesHasBeenSet
        {
            get
            {
                return this.globalCatalogForActiveDirectoryQueriesHasBeenSet;
            }
        }

        public bool PersistenceCacheIntervalQueriesHasBeenSet
        {
            get { return this.persistenceCacheIntervalQueriesHasBeenSet; }
        }

        public bool HasSyncSucceeded
        {
            get
            {
                return this.hasSyncSucceeded;
            }
            // Takes the shared lock like the other setters but raises no flag.
            set
            {
                lock (SyncRoot)
                {
                    this.hasSyncSucceeded = value;
                }
            }
        }

        public bool SyncIntervalQueriesHasBeenSet
        {
            get
            {
                return this.syncIntervalQueriesHasBeenSet;
            }
        }

        public bool RecipientCacheRefreshIntervalHasBeenSet
        {
            get
            {
                return recipientCacheRefreshIntervalHasBeenSet;
            }
        }

        public bool ActiveDirectoryTimeToIdleHasBeenSet
        {
            get
            {
                return activeDirectoryTimeToIdleHasBeenSet;
            }
        }

        public bool RecipientCacheMaximumSizeMegabytesHasBeenSet
        {
            get
            {
                return recipientCacheMaximumSizeMegabytesHasBeenSet;
            }
        }

        public int SyncIntervalQueries
        {
            get
            {
                return this.syncIntervalQueries;
            }
            // Example: assigning 15 stores 15 and makes SyncIntervalQueriesHasBeenSet true;
            // assigning 0 still raises the flag, so 0 is then reported as a deliberate value.
            set
            {
                lock (SyncRoot)
                {
                    this.syncIntervalQueries = value;
                    this.syncIntervalQueriesHasBeenSet = true;
                }
            }
        }

        public RecipientCacheRefreshWindow RecipientCacheRefreshWindow
        {
            get
            {
                return recipientCacheRefreshWindow;
            }
            // Stores the reference itself, so later changes to the assigned window's properties
            // show through this getter.
            set
            {
                lock (SyncRoot)
                {
                    recipientCacheRefreshWindow = value;
                    recipientCacheRefreshIntervalHasBeenSet = true;
                }
            }
        }

        public int ActiveDirectoryTimeToIdle
        {
            get
            {
                return activeDirectoryTimeToIdle;
            }
            set
            {
                lock (SyncRoot)
                {
                    activeDirectoryTimeToIdle = value;
                    activeDirectoryTimeToIdleHasBeenSet = true;
                }
            }
        }

        public int RecipientCacheMaximumSizeMegabytes
        {
            get
            {
                return recipientCacheMaximumSizeMegabytes;
            }
            set
            {
                lock (SyncRoot)
                {
                    recipientCacheMaximumSizeMegabytes = value;
                    recipientCacheMaximumSizeMegabytesHasBeenSet = true;
                }
            }
        }

        public int HealthCheckIntervalQueries
        {
            get
            {
                return this.healthCheckIntervalQueries;
            }

            set
            {
                lock (SyncRoot)
                {
                    this.healthCheckIntervalQueries = value;
                    this.healthCheckIntervalQueriesHasBeenSet = true;
                }
            }
        }

        public int PersistenceCacheIntervalQueries
        {
            get { return this.persistenceCacheIntervalQueries; }
            set
            {
                lock (SyncRoot)
                {
                    this.persistenceCacheIntervalQueries = value;
                    this.persistenceCacheIntervalQueriesHasBeenSet = true;
                }
            }
        }

        public bool DomainForActiveDirectoryQueriesHasBeenSet
        {
            get { return this.domainForActiveDirectoryQueriesHasBeenSet; }
        }

        public string DomainForActiveDirectoryQueries
        {
            get
            {
                return this.domainForActiveDirectoryQueries;
            }
            set
            {
                lock (SyncRoot)
                {
                    this.domainForActiveDirectoryQueries = value;
                    this.domainForActiveDirectoryQueriesHasBeenSet = true;
                }
            }
        }

        public int LoggedInUserCacheRefreshIntervalQueries
        {
            get
            {
                return loggedInUserCacheRefreshIntervalQueries;
            }

            set
            {
                lock (SyncRoot)
                {
                    loggedInUserCacheRefreshIntervalQueries = value;
                    userCacheRefreshIntervalQueriesHasBeenSet = true;
                }
            }
        }

        /// <summary>
        /// Reports the flag that the LoggedInUserCacheRefreshIntervalQueries setter raises.
        /// </summary>
        public bool UserCacheRefreshIntervalQueriesHasBeenSet
        {
            get { return this.userCacheRefreshIntervalQueriesHasBeenSet; }
        }

        public int ActiveDirectoryTimeToDie
        {
            get
            {
                return activeDirectoryTimeToDie;
            }

            set
            {
                lock (SyncRoot)
                {
                    activeDirectoryTimeToDie = value;
                    timeToDieQueriesHasBeenSet = true;
                }
            }
        }

        /// <summary>
        /// Reports the flag that the ActiveDirectoryTimeToDie setter raises.
        /// </summary>
        public bool TimeToDieQueriesQueriesHasBeenSet
        {
            get
            {
                return this.timeToDieQueriesHasBeenSet;
            }
        }

        public bool ActiveDirectoryUserAttributeQueriesHasBeenSet
        {
            get { return this.activeDirectoryUserAttributeQueriesHasBeenSet; }
        }

        /// <summary>
        /// Reports the flag that the HealthCheckIntervalQueries setter raises.
        /// </summary>
        public bool HealthCheckQueriesHasBeenSet
        {
            get
            {
                return this.healthCheckIntervalQueriesHasBeenSet;
            }
        }

        public List<string> ActiveDirectoryUserAttributesQueries
        {
            // Returns the stored list itself, not a copy, so a caller that modifies it changes the
            // list every other caller sees.
            get
            {
                return this.activeDirectoryUserAttributesQueries;
            }

            // Stores the given reference as is; assigning null is accepted, and the getter then
            // returns null while the flag reads true.
            set
            {
                lock (SyncRoot)
                {
                    this.activeDirectoryUserAttributesQueries = value;
                    activeDirectoryUserAttributeQueriesHasBeenSet = true;
                }
            }
        }

        public bool ActiveDirectoryGroupAttributeQueriesHasBeenSet
        {
            get { return this.activeDirectoryGroupAttributeQueriesHasBeenSet; }
        }

        public List<string> ActiveDirectoryGroupAttributesQueries
        {
            // Like the user attribute list, this hands out the shared instance, so edits by one
            // caller are seen by all.
            get { return this.activeDirectoryGroupAttributesQueries; }

            set
            {
                lock (SyncRoot)
                {
                    this.activeDirectoryGroupAttributesQueries = value;
                    this.activeDirectoryGroupAttributeQueriesHasBeenSet = true;
                }
            }
        }

        public bool ActiveDirectoryClientTimeoutQueriesHasBeenSet
        {
            get { return this.activeDirectoryClientTimeoutQueriesHasBeenSet; }
        }

        public int ActiveDirectoryClientTimeoutQueries
        {
            get
            {
                return this.activeDirectoryClientTimeoutQueries;
            }

            set
            {
                lock (SyncRoot)
                {
                    this.activeDirectoryClientTimeoutQueries = value;
                    this.activeDirectoryClientTimeoutQueriesHasBeenSet = true;
                }
            }
        }

        public bool DirectorySearcherClientTimeoutQueriesHasBeenSet
        {
            get { return this.directorySearcherClientTimeoutQueriesHasBeenSet; }
        }

        public int DirectorySearcherClientTimeoutQueries
        {
            get
            {
                return this.directorySearcherClientTimeoutQueries;
            }

            // Like every setter here, a negative or zero value is stored without checks.
            set
            {
                lock (SyncRoot)
                {
                    this.directorySearcherClientTimeoutQueries = value;
                    this.directorySearcherClientTimeoutQueriesHasBeenSet = true;
                }
            }
        }
    }
}

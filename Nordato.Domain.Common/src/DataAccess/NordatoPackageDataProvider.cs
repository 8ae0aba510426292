namespace Nordato.Domain.Common.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    using Nordato.Configuration.PackageManager;
    using Nordato.Domain.Types.Api;

    using Newtonsoft.Json;

    /// <summary>
    /// Reads and writes typed entity lists as JSON lines in named entries of a package file,
    /// opening the package lazily on first read or save and writing it back on dispose only if
    /// something was saved.
    /// </summary>
    public class NordatoPackageDataProvider : INordatoPackageDataProvider
    {
        private const string LicenseName = "License";

        /// <summary>
        /// Shared by all instances and resolved once per process, so a later change to the app
        /// domain "DataDirectory" value is not picked up.
        /// </summary>
        private static string dataDirectory;

        private readonly string packageName;

        private readonly bool useBuildInKey;

        private NordatoPackage nordatoPackage;

        private bool hasPendingChange;

        private string license;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="NordatoPackageDataProvider"/> class.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        public NordatoPackageDataProvider(string packageName) : this(packageName, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NordatoPackageDataProvider" /> class.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="newPackage">If true it will create a new package and delete any existing one by the given name.</param>
        public NordatoPackageDataProvider(string packageName, bool newPackage) : this(packageName, newPackage, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NordatoPackageDataProvider" /> class.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="newPackage">If true it will create a new package and delete any existing one by the given name.</param>
        /// <param name="useBuildInKey">if true it will use the default key in the nordato package to sign it.</param>
        public NordatoPackageDataProvider(string packageName, bool newPackage, bool useBuildInKey)
        {
            // A new package uses the given name as the full path, while an existing package is
            // looked up by name under DataDirectory.
            this.packageName = newPackage ? packageName : Path.Combine(DataDirectory, packageName);

            // Deleting here means an existing file by that name is gone before anything is
            // written, even if the provider is never saved.
            if (newPackage && File.Exists(this.packageName))
            {
                try
                {
                    File.Delete(this.packageName);
                }
                catch (Exception e)
                {
                    // Any delete failure, such as a locked file or missing rights, is rethrown as
                    // an IOException that wraps the original error.
                    throw new IOException("File can not be deleted.", e);
                }
            }

            this.useBuildInKey = useBuildInKey;
        }

        /// <summary>
        /// gets the directory where data files should be stored
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                // Resolved on first use without a lock, so two threads may both compute it, but
                // both arrive at the same value.
                if (dataDirectory == null)
                {
                    object data = AppDomain.CurrentDomain.GetData("DataDirectory");
                    if (data == null)
                    {
                        // With no app domain override, the path falls back to the machine-wide
                        // application data folder plus "\Nordato".
                        dataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                        "\\Nordato";
                    }
                    else
                    {
                        dataDirectory = data.ToString();
                    }
                }

                return dataDirectory;
            }
        }

        /// <summary>
        /// Gets or Sets the license information inside the package.
        /// </summary>
        private string LicenseInfo
        {
            get
            {
                // Loaded only once; after a license entry is saved, the setter fills this field,
                // and the package's own entry is no longer read.
                if (string.IsNullOrEmpty(this.license))
                {
                    if (this.useBuildInKey)
                    {
                        // The built-in key path never reads the package, so a package without a
                        // license entry can still be saved.
                        this.license = NordatoPackage.DefaultLicenseToken;
                    }
                    else if (this.nordatoPackage != null)
                    {
                        string licenseEntryName = GetEntryName(LicenseName);
                        // A package that is open but lacks the license entry is treated as invalid
                        // and throws; when no package is open, null is returned.
                        if (this.nordatoPackage.AnItem(licenseEntryName))
                        {
                            this.nordatoPackage.Read(licenseEntryName, out this.license);
                        }
                        else
                        {
                            throw new ArgumentException(
                                    "Invalid Package file: \"" + licenseEntryName + "\" section cannot be found.");
                        }
                    }
                }

                return this.license;
            }

            set
            {
                this.license = value;
            }
        }

        /// <summary>
        /// Gets the section name for the configuration container part.
        /// </summary>
        /// <param name="guid">ConfigurationContainer guid</param>
        /// <param name="productId">Product ID</param>
        /// <returns>Config container part section name</returns>
        public static string GetSectionName(Guid guid, int productId)
        {
            // For example, a guid g and product 5 give g, the separator, and then 5; the entry
            // name then gets the "1.7" prefix added in front of it.
            return guid + NordatoPackage.SeparatorCharacter + productId;
        }

        /// <summary>
        /// Check if signed by admin tool.
        /// </summary>
        /// <param name="packageFile">Name of the package to verify.</param>
        /// <param name="serverSetupIds">The server setup ids.</param>
        /// <returns>true if package is signed by admintool</returns>
        public static bool HasAdminSignature(string packageFile, string serverSetupIds)
        {
            // Opens its own short-lived package, so this check does not share state with any
            // provider instance.
            using (var nordatoPackage = new NordatoPackage("1.7"))
            {
                bool isSignedBy = false;
                // An open that fails reports false instead of throwing; other open results go on
                // to validation.
                if (nordatoPackage.Open(packageFile) != PackageHandlingResult.Failure)
                {
                    isSignedBy = nordatoPackage.ValidatePackage(serverSetupIds);
                }

                return isSignedBy;
            }
        }

        /// <summary>
        /// Gets the name of the package file open.
        /// </summary>
        /// <returns>Returns the name of the package file</returns>
        public string GetPackageName()
        {
            return this.packageName;
        }

        /// <summary>
        /// Returns all entities of a given type in the package.
        /// </summary>
        /// <typeparam name="T">The Type of entities to be returned</typeparam>
        /// <returns>A list of entities of type T</returns>
        public IList<T> GetEntities<T>()
        {
            return this.GetEntities<T>(typeof(T).Name);
        }

        /// <summary>
        /// Returns all entities of the given type and entry name in the package.
        /// </summary>
        /// <typeparam name="T">The type of the entities in the list.</typeparam>
        /// <param name="typeName">The name of the entry in the package with the given data.</param>
        /// <returns>A list of entities of type T</returns>
        public IList<T> GetEntities<T>(string typeName)
        {
            if (this.nordatoPackage == null)
            {
                // Resetting the flag lets a provider that has been disposed reopen the package and
                // save again on the next Dispose.
                this.disposed = false;

                this.nordatoPackage = new NordatoPackage("1.7");
                this.nordatoPackage.Open(this.packageName);
            }

            var activationMessageArguments = new List<T>();
            var entryName = GetEntryName(typeName);

            // A missing entry gives an empty list, not null.
            if (this.nordatoPackage.AnItem(entryName))
            {
                string nodeData;
                this.nordatoPackage.Read(entryName, out nodeData);

                using (var r = new StringReader(nodeData))
                {
                    string data;
                    // Each line holds one JSON object, matching the AppendLine format written by
                    // SaveEntities; an empty line yields a default value in the list.
                    while ((data = r.ReadLine()) != null)
                    {
                        var config = JsonConvert.DeserializeObject<T>(data);
                        activationMessageArguments.Add(config);
                    }
                }
            }

            return activationMessageArguments;
        }


        /// <summary>
        /// Returns the single JSON string stored for this container and product, or null when the
        /// entry is missing or holds any other number of lines.
        /// </summary>
        public string GetJsonPart(Guid configContainerGuid, int productId)
        {
            string nodeName = GetSectionName(configContainerGuid, productId);
            IList<string> parts = this.GetEntities<string>(nodeName);
            if (parts != null && parts.Count == 1)
            {
                return parts[0];
            }
            return null;
        }

        /// <summary>
        /// Saves all entities as a JSON byte array to a package.
        /// </summary>
        /// <typeparam name="T">The type of the entities in the list.</typeparam>
        /// <param name="entitiesToSave">The entities to save to the package.</param>
        /// <returns>Returns a boolean based on if the entities were saved or not.</returns>
        public bool SaveEntities<T>(IList<T> entitiesToSave)
        {
            return this.SaveEntities(entitiesToSave, typeof(T).Name);
        }

        /// <summary>
        /// Saves all entities as a JSON byte array to a package.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the entities in the list.
        /// </typeparam>
        /// <param name="entitiesToSave">
        /// The entities to save to the package.
        /// </param>
        /// <param name="typeName">
        /// The name of the type of entity.
        /// </param>
        /// <returns>
        /// Returns a boolean based on if the entities were saved or not.
        /// </returns>
        public bool SaveEntities<T>(IList<T> entitiesToSave, string typeName)
        {
            if (this.nordatoPackage == null)
            {
                this.disposed = false;

                this.nordatoPackage = new NordatoPackage("1.7");
                this.nordatoPackage.Open(this.packageName);
            }

            var entryName = GetEntryName(typeName);
            // The old entry is removed first, so a save replaces the whole list instead of
            // appending to it.
            if (this.nordatoPackage.AnItem(entryName))
            {
                this.nordatoPackage.RemoveEntry(entryName);
            }

            var nodeData = new StringBuilder();
            foreach (T entity in entitiesToSave)
            {
                var json = JsonConvert.SerializeObject(entity);
                nodeData.AppendLine(json);
            }

            // Set before the license branch, so a license-only save still makes Dispose write the
            // package.
            this.hasPendingChange = true;

            string data = nodeData.ToString();
            string licenseName = GetEntryName(LicenseName);
            // The license is not stored as a normal entry; it is held in memory and handed to Save
            // when the provider is disposed.
            if (string.Compare(entryName, licenseName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.LicenseInfo = data;
                return true;
            }

            return this.nordatoPackage.AddEntry(entryName, data) != null;
        }

        #region IDispose members

        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Gets the name of the entry inside the package.
        /// </summary>
        /// <param name="name">Type name.</param>
        /// <returns>Returns the name of the entry.</returns>
        /// <remarks> This is the specific format of the package file.</remarks>
        private static string GetEntryName(string name)
        {
            return "1.7" + NordatoPackage.SeparatorCharacter + name;
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        /// <param name="disposing"> Have the class dispose specific objects. </param>
        /// <remarks>
        /// If disposing equals true, it will dispose all managed and unmanged resources.
        /// When true: it may safely access any other objects
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // The non-short-circuit & evaluates both operands, which gives the same result as &&
            // here because both are plain bool fields.
            if (!this.disposed & disposing)
            {
                if (this.nordatoPackage != null)
                {
                    if (this.hasPendingChange)
                    {
                        // Pending changes reach disk only at this point, so a provider that is
                        // never disposed loses its saves. LicenseInfo may throw here if the
                        // package has no license entry.
                        this.nordatoPackage.Save(this.packageName, this.LicenseInfo);
                    }

                    this.nordatoPackage.Dispose();
                    this.nordatoPackage = null;
                }
            }

            this.disposed = true;
        }
    }
}

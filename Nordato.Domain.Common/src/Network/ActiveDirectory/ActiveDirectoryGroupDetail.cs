using System;
using System.DirectoryServices;
using log4net;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Holds on data associated with an AD group
    /// </summary>
    public class ActiveDirectoryGroupDetail
    {
        #region Static Fields

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryGroupDetail));

        #endregion

        #region Fields

        /// <summary>
        /// The sam account name
        /// </summary>
        private readonly string samAccountName;

        /// <summary>
        /// The objectsid
        /// </summary>
        private readonly byte[] objectsid;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectoryGroupDetail"/> class.
        /// </summary>
        /// <param name="groupSearchResult">The sam search result.</param>
        public ActiveDirectoryGroupDetail(SearchResult groupSearchResult)
        {
            // A missing attribute gives an empty string, and a missing SID gives an empty array.
            // Neither is ever null.
            samAccountName = GetProperty(groupSearchResult, "sAMAccountName");
            objectsid = GetObjectSid(groupSearchResult, "objectSid");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the name of the sam account.
        /// </summary>
        /// <value>
        /// The name of the sam account.
        /// </value>
        public string SamAccountName
        {
            get
            {
                return this.samAccountName;
            }
        }

        /// <summary>
        /// Gets the object sid.
        /// </summary>
        /// <value>
        /// The object sid.
        /// </value>
        public byte[] ObjectSid
        {
            get
            {
                return this.objectsid;
            }
        }
        #endregion 

        /// <summary>
        /// Gets the sam account name name.
        /// </summary>
        /// <param name="groupSearchResult">The sam search result.</param>
        /// <returns></returns>
        internal static string GetProperty(SearchResult groupSearchResult, string propertyName)
        {
            try
            {
                if (groupSearchResult != null)
                {
                    // The property collection returns null for an attribute that was not loaded.
                    // Both checks are needed before reading index 0.
                    if ((groupSearchResult.Properties?[propertyName] != null) && (groupSearchResult.Properties[propertyName].Count > 0))
                    {
                        return groupSearchResult.Properties[propertyName][0].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Error GetProperty method for property name {0}: exception =>{1}", propertyName, ex.ToString());
            }
            return String.Empty;
        }

        /// <summary>
        /// Gets the objectsid.
        /// </summary>
        /// <param name="groupSearchResult">The sam search result.</param>
        /// <returns></returns>
        internal static byte[] GetObjectSid(SearchResult groupSearchResult, string propertyName)
        {
            try
            {
                if (groupSearchResult != null)
                {
                    if ((groupSearchResult.Properties?[propertyName] != null) && (groupSearchResult.Properties[propertyName].Count > 0))
                    {
                        // A value that is not a byte array throws InvalidCastException. It is
                        // logged, and an empty array is returned.
                        return (byte[])groupSearchResult.Properties[propertyName][0];
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Error GetObjectSid method for property name {0}: exception =>{1}", propertyName, ex.ToString());
            }
            return new byte[0];
        }
    }
}

/*
 * Defines a fixed set of cloud storage setting types in the style of a typed enumeration, each
 * identified by a GUID. Each public static field is built by RegisterCloudStorageType, which
 * parses an id from Ids and appends the instance to a shared static list while the type
 * initializes. GetAll, Parse and IsDefined read that list, and Name finds the matching field by
 * reflection. Equals and GetHashCode compare by GUID, so a deserialized copy equals its registered
 * field and can stand in for it as a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://titus.com/ent/ws/1/d/licensing")]
    public class CloudStorageType
    {
        /// <summary>
        /// Stays null until the CloudStorageTypeList getter first creates it. The registration
        /// calls in the static field initializers below go through that getter, so the list exists
        /// before the first instance is added.
        /// </summary>
        private static IList<CloudStorageType> cloudStorageTypeList;

        #region Ids
        /// <summary>
        /// GUID strings, one per registered field below. RegisterCloudStorageType parses each one,
        /// so a string that is not a GUID would make type initialization throw.
        /// </summary>
        public static class Ids
        {
            // Suite Server Settings
            public const string SuiteBoxAppSecret = "a1c7d19d-e5fd-4249-b9ad-043d96e22f96";
            public const string SuiteBoxAppKey = "f26be2a7-be22-42c0-a50a-8527d2093e7d";
            public const string SuiteDropBoxAppSecret = "77a58dde-434f-42d3-b8a7-42e789f1ef4f";
            public const string SuiteDropBoxAppKey = "44a6f6dd-3451-449e-9b79-54b3495ecf0a";

            // TI Cloud Settings
            public const string BulkBoxAppKey = "39b46a41-a537-4837-9999-8a9d38c769aa";
            public const string BulkBoxAppSecret = "c6c1518a-a2d3-4f97-b8be-bd491f062367";
            public const string BulkDropBoxAppKey = "41a3ae77-1bd2-4d54-a72a-a4a1884a26b6";
            public const string BulkDropBoxAppSecret = "fe9c92b9-83b4-40ca-a803-e9a2a40d0e95";
            public const string BulkOneDriveAppKey = "f41e4435-81ef-4ecc-858d-801ee322e967";
            public const string BulkOneDriveAppSecret = "2dba241c-b365-4978-a01d-667e1d7108b5";

            // Redirect Urls
            public const string SuiteBoxRedirectUrl = "bfee6fd7-ae64-4f27-90db-3a2d8aa5d56a";
            public const string SuiteDropboxRedirectUrl = "40960a75-a7eb-402b-9be9-ed5875fbcc75";
            public const string BulkBoxRedirectUrl = "822cfb81-5930-45c4-955d-25c679539d4c";
            public const string BulkDropboxRedirectUrl = "d4ac1745-ad17-4424-ac6e-896c303f69b1";
            public const string BulkOneDriveRedirectUrl = "7f13b7f7-a55b-405c-9e53-96cb02b1d4c0";
        }
        #endregion

        #region Types

        // Suite Cloudkeys
        public static readonly CloudStorageType SuiteDropBoxAppSecret = RegisterCloudStorageType(Ids.SuiteDropBoxAppSecret);
        /// <summary>
        /// Static initializers run in textual order, so the shared list holds these instances in
        /// declaration order, which is the order that GetAll returns and Parse searches.
        /// </summary>
        public static readonly CloudStorageType SuiteDropBoxAppKey = RegisterCloudStorageType(Ids.SuiteDropBoxAppKey);
        public static readonly CloudStorageType SuiteBoxAppSecret = RegisterCloudStorageType(Ids.SuiteBoxAppSecret);
        public static readonly CloudStorageType SuiteBoxAppKey = RegisterCloudStorageType(Ids.SuiteBoxAppKey);

        // TI Cloudkeys
        public static readonly CloudStorageType BulkBoxAppKey = RegisterCloudStorageType(Ids.BulkBoxAppKey);
        public static readonly CloudStorageType BulkBoxAppSecret = RegisterCloudStorageType(Ids.BulkBoxAppSecret);
        public static readonly CloudStorageType BulkDropBoxAppKey = RegisterCloudStorageType(Ids.BulkDropBoxAppKey);
        public static readonly CloudStorageType BulkDropBoxAppSecret = RegisterCloudStorageType(Ids.BulkDropBoxAppSecret);
        public static readonly CloudStorageType BulkOneDriveAppKey = RegisterCloudStorageType(Ids.BulkOneDriveAppKey);
        public static readonly CloudStorageType BulkOneDriveAppSecret = RegisterCloudStorageType(Ids.BulkOneDriveAppSecret);

        // Redirect Uri
        public static readonly CloudStorageType SuiteBoxRedirectUrl = RegisterCloudStorageType(Ids.SuiteBoxRedirectUrl);
        public static readonly CloudStorageType SuiteDropboxRedirectUrl = RegisterCloudStorageType(Ids.SuiteDropboxRedirectUrl);
        public static readonly CloudStorageType BulkBoxRedirectUrl = RegisterCloudStorageType(Ids.BulkBoxRedirectUrl);
        public static readonly CloudStorageType BulkDropboxRedirectUrl = RegisterCloudStorageType(Ids.BulkDropboxRedirectUrl);
        public static readonly CloudStorageType BulkOneDriveRedirectUrl = RegisterCloudStorageType(Ids.BulkOneDriveRedirectUrl);
        #endregion Types

        /// <summary>
        /// Guid.Empty means not yet assigned; the Value setter checks for it.
        /// </summary>
        private Guid value;

        [DataMember]
        public Guid Value
        {
            get { return value; }
            // Write-once: a value is accepted only while the current one is Guid.Empty. This lets
            // the data-contract serializer fill a fresh instance, but assigning to any registered
            // field throws InvalidOperationException. Assigning Guid.Empty itself leaves the guard
            // open.
            set
            {
                if (this.value != Guid.Empty)
                {
                    throw new System.InvalidOperationException
                       ("Value cannot be changed once it is set");
                }
                this.value = value;
            }
        }
        /// <summary>
        /// Creates the list lazily, because it is first reached from the field initializers while
        /// the type is still initializing.
        /// </summary>
        private static IList<CloudStorageType> CloudStorageTypeList
        {
            get
            {
                if (cloudStorageTypeList == null)
                {
                    cloudStorageTypeList = new List<CloudStorageType>();
                }

                return cloudStorageTypeList;
            }
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, in registration order.
        /// </summary>
        public static IList<CloudStorageType> GetAll()
        {
            return cloudStorageTypeList;
        }

        /// <summary>
        /// Parses the provided value and returns the corresponding
        /// CloudStorageType instance
        /// </summary>
        /// <param name="cloudStorageId">The value to parse</param>
        /// <returns>A valid CloudStorageType</returns>
        public static CloudStorageType Parse(string cloudStorageId)
        {
            // Guid.Parse throws on a null or malformed string. A well-formed GUID that matches no
            // registered type yields null from FirstOrDefault.
            Guid cloudStorageGuid = Guid.Parse(cloudStorageId);
            return GetAll().FirstOrDefault(cloud => cloud.value == cloudStorageGuid);
        }

        /// <summary>
        /// Determines if the provided value is a valid 
        /// CloudStorageType value.
        /// </summary>
        /// <param name="cloudStorageId">The value to check</param>
        /// <returns>True if the value matches a registered CloudStorageType</returns>
        public static bool IsDefined(string cloudStorageId)
        {
            // Delegates to Parse, so only a well-formed GUID string reaches the null check; a
            // malformed one throws from Guid.Parse.
            return (Parse(cloudStorageId) != null);
        }

        /// <summary>
        /// Resolves the name of the public field that holds
        /// the provided cloud storage type.
        /// </summary>
        /// <param name="edition">The provided cloud storage type</param>
        /// <returns>The field name, not to be localized</returns>
        public static string Name(CloudStorageType edition)
        {
            string cloudStorageTypeName = null;
            Type cloudStorageType = typeof(CloudStorageType);
            // Every public static field of this class is a registered CloudStorageType. The nested
            // Ids class is a type, not a field, so it is not among the returned fields and the
            // cast below holds.
            FieldInfo[] fields = cloudStorageType.GetFields(
                BindingFlags.Public 
                | BindingFlags.Static);
            for (int i = 0; i < fields.Length; i++)
            {
                // Compares by GUID, so a deserialized instance resolves to the same name as its
                // registered field. The argument to GetValue is ignored because the fields are
                // static.
                if (edition.Value == 
                    ((CloudStorageType)fields[i].GetValue(cloudStorageType)).Value)
                {
                    cloudStorageTypeName = fields[i].Name;
                    break;
                }
            }
            // Null when no field holds the GUID.
            return cloudStorageTypeName;
        }

        public override bool Equals(object otherObject)
        {
            bool result = false;
            CloudStorageType otherEdition = otherObject as CloudStorageType;
            // False for null or for any other type, because as yields null in both cases.
            if (otherEdition is CloudStorageType)
            {
                result = (value == otherEdition.value);
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Hashes only the GUID, matching Equals, so equal instances land in the same
            // dictionary bucket.
            return value.GetHashCode();
        }

        private static CloudStorageType RegisterCloudStorageType(string guid)
        {
            // Sets the private field directly, bypassing the write-once Value setter.
            CloudStorageType cloudStorageType = new CloudStorageType { value = Guid.Parse(guid) };
            CloudStorageTypeList.Add(cloudStorageType);
            return cloudStorageType;
        }
    }
}

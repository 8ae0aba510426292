/*
 * Keeps a registry of licensed product versions, "3.x" and "4.x". Each one is created by
 * RegisterProductVersion during static initialization and added to a shared list that GetAll,
 * Parse and IsDefined search. Equality, hashing and lookup all use the version string with ordinal
 * comparison, so "4.X" does not match "4.x".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/licensing")]
	public class LicensedProductVersion
    {
        #region Public Fields

        public static readonly LicensedProductVersion V3X = RegisterProductVersion( Ids.V3X );
        public static readonly LicensedProductVersion V4X = RegisterProductVersion( Ids.V4X );

        public static class Ids
        {
            public const string V3X = "3.x";
            public const string V4X = "4.x";
        }
	    #endregion

		#region Public Properties

        [DataMember]
        public string Value
        {
            get { return value; }
            // Assignment is allowed only while the stored string is null or empty, as on a fresh
            // or deserialized instance; any later set throws.
            set
            {
                if (!string.IsNullOrEmpty(this.value))
                {
                    throw new InvalidOperationException("Value cannot be changed once it is set.");
                }
                this.value = value;
            }
        }

		private static IList<LicensedProductVersion> VersionList
        {
            get
            {
                if (versionList == null)
                {
                    versionList = new List<LicensedProductVersion>();
                }
                return versionList;
            }
        }
        #endregion

        #region Public Methods
        public static IList<LicensedProductVersion> GetAll()
		{
		    return versionList;
		}

        /// <summary>
        /// Returns null for any string that is not registered, including null, because both
        /// registered values are non-empty.
        /// </summary>
        public static LicensedProductVersion Parse(string licensedProductVersion)
		{
            return GetAll().FirstOrDefault(version => version.value == licensedProductVersion);
		}

		public static bool IsDefined( string productVersion )
		{
			return Parse( productVersion ) != null;
		}

        public override bool Equals(object otherObject)
        {
            var result = false;
            var otherType = otherObject as LicensedProductVersion;
            if (otherType != null)
            {
                result = value == otherType.value;
            }
            return result;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

	    /// <summary>
	    /// Returns the raw version string, for example "3.x" for V3X.
	    /// </summary>
	    public override string ToString()
	    {
	        return value;
	    }

	    #endregion

        #region Private Methods
        private static IList<LicensedProductVersion> versionList;
	    private string value;

        #endregion

        private static LicensedProductVersion RegisterProductVersion( string version )
        {
            // Writes the private field directly, so the Value setter's check is not involved.
            var productVersion = new LicensedProductVersion { value = version };
            VersionList.Add( productVersion );
            return productVersion;
        }
	}
}

/*
 * Keeps a registry of license types, Trial and Standard. RegisterNordatoLicenseType builds each
 * one from an id and a display text and adds it during static initialization to a shared list that
 * Parse and IsDefined search. Identity, equality and hashing rest on the id string alone.
 * DisplayText can change freely and plays no part in lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/licensing")]
	public class NordatoLicenseType
    {
        #region Public Fields

        public static readonly NordatoLicenseType Trial = RegisterNordatoLicenseType( Ids.Trial, "Trial" );
        /// <summary>
        /// The id "Standard" is shown as "Production": Parse("Standard") finds this instance, while
        /// Parse("Production") returns null.
        /// </summary>
        public static readonly NordatoLicenseType Standard = RegisterNordatoLicenseType( Ids.Standard, "Production" );
        public static class Ids
        {
		    public const string Trial = "Trial";
            public const string Standard = "Standard";
        }

	    #endregion

		#region Public Properties

        [DataMember]
        public string Value
        {
            get { return value; }
            // A value is accepted only while the stored id is null or empty; every later
            // assignment throws.
            set
            {
                if (!string.IsNullOrEmpty( this.value ))
                {
                    throw new InvalidOperationException( "Value cannot be changed once it is set" );
                }
                this.value = value;
            }
        }

        public string DisplayText { get; set; }

        private static IList<NordatoLicenseType> NordatoLicenseTypeList
        {
            get
            {
                if (nordatoLicenseTypeList == null)
                {
                    nordatoLicenseTypeList = new List<NordatoLicenseType>();
                }
                return nordatoLicenseTypeList;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the shared list itself through the lazy getter rather than a copy, so Parse and
        /// IsDefined see any change made through it.
        /// </summary>
        public static IList<NordatoLicenseType> GetAll()
		{
		    return NordatoLicenseTypeList;
		}

		public static NordatoLicenseType Parse( string nordatoLicenseTypeString )
		{
		    // Uses an ordinal, case-sensitive match on the id, so "trial" returns null.
		    return GetAll().FirstOrDefault( version => version.value == nordatoLicenseTypeString );
		}

		public static bool IsDefined( string nordatoLicenseTypeString )
		{
			return Parse( nordatoLicenseTypeString ) != null;
		}

        public override bool Equals(object otherObject)
        {
            var result = false;
            var otherType = otherObject as NordatoLicenseType;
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
        #endregion

        #region Private Methods
        private static IList<NordatoLicenseType> nordatoLicenseTypeList;
	    private string value;


        #endregion

        private static NordatoLicenseType RegisterNordatoLicenseType(string nordatoLicenseTypeString, string description)
        {
            // Sets the private field directly, so the Value setter's check does not apply.
            var nordatoLicenseType = new NordatoLicenseType { value = nordatoLicenseTypeString, DisplayText = description };
            NordatoLicenseTypeList.Add( nordatoLicenseType );
            return nordatoLicenseType;
        }
	}
}

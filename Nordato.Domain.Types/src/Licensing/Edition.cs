/*
 * Keeps a registry of product editions as value objects. During static initialization each public
 * static field is built by RegisterEdition from a Guid string in Ids and appended to one shared
 * list. GetAll, Parse and IsDefined search that list, and Name maps an instance back to its field
 * name by reflection. Equality and hashing use only the Guid, so an instance deserialized through
 * the data contract matches the registered field that has the same Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Licensing
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/licensing")]
	public class Edition
	{
        #region Public Fields

		/// <summary>
		/// Static field initializers run in textual order, so the shared list holds Base, Standard,
		/// Enterprise, Ultra, ProtectiveMarking, DLPCompanion, Military and Professional in that
		/// order.
		/// </summary>
		public static readonly Edition Base = RegisterEdition(Ids.Base);
		public static readonly Edition Standard = RegisterEdition(Ids.Standard);
		public static readonly Edition Enterprise = RegisterEdition(Ids.Enterprise);
		public static readonly Edition Ultra = RegisterEdition(Ids.Ultra);
        public static readonly Edition ProtectiveMarking = RegisterEdition(Ids.ProtectiveMarking);
        public static readonly Edition DLPCompanion = RegisterEdition(Ids.DLPCompanion);
        public static readonly Edition Military = RegisterEdition(Ids.Military);
        public static readonly Edition Professional = RegisterEdition(Ids.Professional);

        /// <summary>
        /// Each string must be in a format Guid.Parse accepts; a bad one makes RegisterEdition
        /// throw while the type initializes, and Edition then cannot be used.
        /// </summary>
        public static class Ids
	    {
            public const string Base = "d79f2fe5-4cb5-45b6-b147-970618e6ea3c";
            public const string Standard = "2cd495ce-9706-437f-a15b-134bf8a73f8e";
            public const string Enterprise = "4c1d3473-437d-4b37-836c-cbdb21e39fd7";
            public const string Ultra = "bcb74778-d7ff-4804-8b26-4ee0f6dba932";
            public const string ProtectiveMarking = "d78ccb4f-b5e9-40f6-900e-74506252cf47";
            public const string DLPCompanion = "17c4b3d2-12a3-42b4-8f29-d74456546c6e";
            public const string Military = "60a5d245-d2f4-45da-a581-51a6ff970763";
            public const string Professional = "b684a0bb-f694-4edf-9493-7b064a6e6d84";
	    }

        #endregion

        #region Public Properties

        [DataMember]
        public Guid Value
        {
            get { return value; }
            // A value is accepted only while the stored Guid is still Guid.Empty, as on a newly
            // built or deserialized instance; once set, every later assignment throws.
            set
            {
                if (this.value != Guid.Empty)
                {
                    throw new InvalidOperationException( "Value cannot be changed once it is set" );
                }
                this.value = value;
            }
        }

        /// <summary>
        /// Creates the list on first use, so the first RegisterEdition call from the field
        /// initializers above always has a list to add to.
        /// </summary>
        private static IList<Edition> EditionList
        {
            get
            {
                if (editionList == null)
                {
                    editionList = new List<Edition>();
                }
                return editionList;
            }
        }
        #endregion

        #region Public Methods
        public static IList<Edition> GetAll()
        {
            return editionList;
        }

        /// <summary>
        /// Guid.Parse throws on null or badly formatted input; a well-formed Guid that matches no
        /// registered edition yields null. Example: Parse(Ids.Ultra) returns the Ultra field.
        /// </summary>
        public static Edition Parse(string editionId)
        {
            var editionGuid = Guid.Parse( editionId );
            return GetAll().FirstOrDefault( edition => edition.value == editionGuid);
        }

        /// <summary>
        /// Because it goes through Parse, this throws rather than returning false when editionId is
        /// not a valid Guid.
        /// </summary>
        public static bool IsDefined(string editionId)
        {
            return Parse( editionId ) != null;
        }

        /// <summary>
        /// Walks Edition's public static fields, all of which hold Edition instances, and returns
        /// the name of the first one whose Guid equals edition's. For example, Edition.Ultra gives
        /// "Ultra", and null is returned when nothing matches. GetValue ignores its target argument
        /// for static fields.
        /// </summary>
        public static string Name(Edition edition)
        {
            string name = null;
            var edType = typeof (Edition);
            var fields = edType.GetFields( System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static );
            for (int i = 0; i < fields.Length; i++)
            {
                if (edition.Value == ((Edition) fields[i].GetValue( edType )).Value)
                {
                    name = fields[i].Name;
                    break;
                }
            }
            return name;
        }

        public override bool Equals(object otherObject)
        {
            var result = false;
            var otherType = otherObject as Edition;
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
        private static IList<Edition> editionList;

        private Guid value;

        /// <summary>
        /// Creates an <see cref="Edition"/> instance with a <paramref name="guid"/> and registers it in the list of editions.
        /// </summary>
        /// <param name="guid">guid of the instance.</param>
        private static Edition RegisterEdition(string guid)
        {
            // The object initializer writes the private field directly, so the Value setter's
            // once-only check does not apply here.
            var edition = new Edition { value = Guid.Parse( guid ) };
            EditionList.Add( edition );
            return edition;
        }
        #endregion
    }
}

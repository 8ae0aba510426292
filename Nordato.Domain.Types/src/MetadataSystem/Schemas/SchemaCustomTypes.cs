/*
 * Declares the serializable metadata types that support a schema: disabled values for view items,
 * one-click and color settings for values, field-value mappings that render as readable rules,
 * label sets, and the ItemType hierarchy. Each concrete ItemType carries its own GuidAttribute.
 * TypeId reads that attribute by reflection, and GetKnownTypes gives the serializer only the
 * subclasses whose attribute can be read. The static constructor creates one shared instance per
 * kind. Each subclass decides how its values compare, are printed and are parsed, and any behavior
 * it does not override comes from ItemType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.MetadataSystem.Schemas
{
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaViewItemDisabledValue : DtoBase
	{
		public SchemaViewItemDisabledValue()
		{

		}

		/// <summary>
		/// With isNew true a fresh primary key is generated. With false the id keeps its default,
		/// for the serializer or caller to set.
		/// </summary>
		public SchemaViewItemDisabledValue(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaViewItemDisabledValueId = Guid.NewGuid();
			}
		}

		[PrimaryKeyProperty, DataMember]
		public Guid SchemaViewItemDisabledValueId { get; set; }

		[DataMember]
		public Guid SchemaViewItemId { get; set; }

		[DataMember]
		public Guid SchemaValueId { get; set; }
	}

	/// <summary>
	/// This type has no IsReference, so it is serialized by value. Column and Row are ushort, which
	/// limits them to 0 to 65535.
	/// </summary>
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
	public class OneClickValueSettings
	{
		[DataMember, Required]
		public bool IsEnabled { get; set; }

		[DataMember, Required]
		public ushort Column { get; set; }

		[DataMember, Required]
		public ushort Row { get; set; }
	}

	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class SchemaFieldValueMapping : DtoBase
	{
		public SchemaFieldValueMapping()
		{
		}

		public SchemaFieldValueMapping(bool isNew)
			: this()
		{
			if (isNew)
			{
				SchemaFieldValueMappingId = Guid.NewGuid();
			}
		}

		/// <summary>
		/// This attribute is used to map the primary key of the object to a database field. This is also used to perform business object
		/// deletion detection. At least one property must be marked with this attribute.
		/// </summary>
		[PrimaryKeyProperty, DataMember]
		public Guid SchemaFieldValueMappingId { get; set; }

		[DataMember]
		public Guid ToSchemaId { get; set; }

		[DataMember]
		public int Index { get; set; }

		[DataMember]
		public string ToPath { get; set; }

		[DataMember]
		public string ToValue { get; set; }

		[DataMember]
		public string FromNamespace { get; set; }

		[DataMember]
		public string FromPath { get; set; }

		[DataMember]
		public string FromValue { get; set; }

		/// <summary>
		/// Example: namespace "ns", FromPath "a", FromValue "x", ToPath "b" and ToValue "y" give
		/// "IF [ns:a] == 'x' THEN [b] = 'y'". A FromValue of "*" (after trimming) gives "IF
		/// [ns:a].HasAnyValues THEN [b] = 'y'". FromValue must not be null, because it is trimmed.
		/// </summary>
		public string TextualRepresentationIn
		{
			get
			{
				string isEqual = string.Equals(FromValue.Trim(), "*", StringComparison.OrdinalIgnoreCase) ? ".HasAnyValues" : " == '" + FromValue + "'";

				return "IF [" + FromNamespace + ":" + FromPath + "]" + isEqual + " THEN [" + ToPath + "] = '" + ToValue + "'";
			}
		}

		/// <summary>
		/// This is the reverse rule: it tests ToValue at ToPath and sets the source path to
		/// FromValue. A ToValue of "*" becomes ".HasAnyValues". ToValue must not be null, because
		/// it is trimmed.
		/// </summary>
		public string TextualRepresentationOut
		{
			get
			{
				string isEqual = string.Equals(ToValue.Trim(), "*", StringComparison.OrdinalIgnoreCase) ? ".HasAnyValues" : " == '" + ToValue + "'";

				return "IF [" + ToPath + "]" + isEqual + " THEN [" + FromNamespace + ":" + FromPath + "] = '" + FromValue + "'";
			}
		}

		public override string ToString()
		{
			return TextualRepresentationIn;
		}
	}

	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
	public class SchemaValueVisualSettings
	{
		private OneClickValueSettings oneClick;

		/// <summary>
		/// RegularExpressionAttribute requires the pattern to match the whole string, so "#1A2B3C"
		/// passes and "1A2B3C" or "#1A2B3C0" fail. The check only runs when a DataAnnotations
		/// validator is called.
		/// </summary>
		[DataMember, Required, RegularExpression(@"\#[0-9a-fA-F]{6}")]
		public string ColorCode { get; set; }

		/// <summary>
		/// Because the getter never returns null, the default instance is written out on
		/// serialization, with IsEnabled false and Column and Row both 0.
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public OneClickValueSettings OneClick
		{
			// Providing a default here means that metadata configurations that do not provide the OneClick
			// property will get it by default
			get { return oneClick ?? (oneClick = new OneClickValueSettings()); }
			set { oneClick = value; }
		}
	}

	/// <summary>
	/// KnownType points DataContractSerializer at GetKnownTypes, so concrete subclasses can be read
	/// back through ItemType-typed members such as SchemaItem.ItemType.
	/// </summary>
	[KnownType("GetKnownTypes"), DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public abstract class ItemType
	{
		/// <summary>
		/// Creates one shared instance of each of the nine kinds. SchemaItem.PrepareForUse assigns
		/// the String instance to items that have no type.
		/// </summary>
		static ItemType()
		{
			String = new StringFieldType();
			Text = new TextFieldType();
			Date = new DateFieldType();
			DateTime = new DateTimeFieldType();
			Time = new TimeFieldType();
			DateOffset = new DateTimeOffsetType();
			Number = new NumberFieldType();
			Group = new FieldGroupType();
			Boolean = new BooleanFieldType();
		}

		/// <summary>
		/// This is an iterator, so the checks run while the serializer enumerates it. A type whose
		/// GuidAttribute is missing or unreadable is skipped instead of stopping serialization.
		/// </summary>
		public static IEnumerable<Type> GetKnownTypes()
		{
			List<Type> types = new List<Type>()
			          {
			              typeof(StringFieldType),
			              typeof(TextFieldType),
			              typeof(DateFieldType),
			              typeof(DateTimeFieldType),
			              typeof(TimeFieldType),
			              typeof(DateTimeOffsetType),
			              typeof(NumberFieldType),
			              typeof(FieldGroupType),
			              typeof(BooleanFieldType)
			          };

			foreach (Type type in types)
			{
				bool success = false;

				try
				{
					// The returned id is discarded; the call only checks that an id can be read.
					GetItemTypeId(type);
					success = true;
				}
				catch (Exception)
				{
					// Silently fails
				}

				if (success)
				{
					yield return type;
				}
			}
		}

		public static StringFieldType String { get; private set; }

		public static TextFieldType Text { get; private set; }

		public static DateFieldType Date { get; private set; }

		public static DateTimeFieldType DateTime { get; private set; }
		
        public static DateTimeOffsetType DateOffset { get; private set; }

		public static TimeFieldType Time { get; private set; }

		public static NumberFieldType Number { get; private set; }

		public static BooleanFieldType Boolean { get; private set; }

		public static FieldGroupType Group { get; private set; }

		/// <summary>
		/// The value always comes from the runtime type's GuidAttribute. The empty setter throws
		/// away any deserialized id, so the concrete type the serializer picks decides TypeId.
		/// </summary>
		[DataMember]
		public Guid TypeId
		{
			get { return GetItemTypeId(GetType()); }
			set { }
		}

		public static Guid GetItemTypeId(Type type)
		{
			// With inherit false, only the class's own attribute counts. A subclass without its
			// own [Guid] throws here even if its base class has one, and GetKnownTypes would leave
			// it out.
			object[] attrs = type.GetCustomAttributes(typeof(GuidAttribute), false);
			if (attrs == null || attrs.Length == 0)
			{
				throw new InvalidOperationException("GuidAttribute not set on type " + type.FullName);
			}
			// The attribute stores the id as a string, and it is parsed into a Guid here.
			return new Guid(((GuidAttribute)attrs[0]).Value);
		}

		public abstract bool AreValuesEqual(object o1, object o2);


		/// <summary>
		/// Concatenating with an empty string turns null into "" and anything else into its
		/// ToString() result.
		/// </summary>
		public virtual string ConvertToString(object o1)
		{
			return string.Empty + o1;
		}


		/// <summary>
		/// Types that do not override this report failure and set the output to null.
		/// </summary>
		public virtual bool TryParse(string input, out object output)
		{
			output = null;
			return false;
		}
	}

	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public abstract class FieldItemType : ItemType
	{
	}

	[Guid("E2478C6A-1AD9-418A-BBEF-3ABB5E4F0167")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class StringFieldType : FieldItemType
	{
		/// <summary>
		/// Comparison is case-insensitive with the invariant culture, so "abc" equals "ABC", and
		/// null does not equal "".
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			if (o1 == null && o2 == null)
			{
				return true;
			}
			string s1 = o1 as string;
			string s2 = o2 as string;
			return string.Equals(s1, s2, StringComparison.InvariantCultureIgnoreCase);
		}


		/// <summary>
		/// Every input, null included, is accepted unchanged.
		/// </summary>
		public override bool TryParse(string input, out object output)
		{
			output = input;
			return true;
		}
	}

	[Guid("0F0BB342-0228-48FF-91B2-342CF6C68A8A")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class DateTimeFieldType : FieldItemType
	{
		/// <summary>
		/// Both values must be boxed DateTime. DateTime.Equals compares ticks only, so two values
		/// with the same ticks but different Kind count as equal.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			return (o1 is DateTime && o2 is DateTime) && ((DateTime)o1).Equals(o2);
		}

		/// <summary>
		/// "o" is the round-trip ISO 8601 format. Any input that is not a DateTime gives "".
		/// </summary>
		public override string ConvertToString(object o1)
		{
			string s = string.Empty;
			if (o1 is DateTime)
			{
				s = ((DateTime)o1).ToString("o");
			}
			return s;
		}


		/// <summary>
		/// The qualified System.DateTime is needed here because a bare DateTime in an expression
		/// inside an ItemType subclass binds to the static ItemType.DateTime property. On failure,
		/// the output is default(DateTime) and the method returns false. Parsing uses the current
		/// culture.
		/// </summary>
		public override bool TryParse(string input, out object output)
		{
			DateTime date;
			bool success = System.DateTime.TryParse(input, out date);
			output = date;
			return success;
		}
	}

	[Guid("2311E602-9AC5-456B-940D-08E1AC41BBEB")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class NumberFieldType : FieldItemType
	{
		/// <summary>
		/// Only boxed doubles can be equal: an int 1 against a double 1.0 gives false.
		/// double.Equals treats NaN as equal to NaN.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			return (o1 is double && o2 is double) && ((double)o1).Equals(o2);
		}
	}

	[Guid("2EBC16AE-9F31-4F1A-897B-5A878F00388E")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class BooleanFieldType : NumberFieldType
	{
		/// <summary>
		/// This override replaces the inherited double comparison, so only two boxed bools can be
		/// equal.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			return (o1 is bool) && (o2 is bool) && ((bool)o1).Equals(o2);
		}
	}

	[Guid("7E7E6C34-D5D1-4B4E-8622-FA7FF056D2E0")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class FieldGroupType : ItemType
	{
		/// <summary>
		/// Group values never compare equal, even a value with itself.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			return false;
		}
	}

	/// <summary>
	/// Behaves exactly like StringFieldType and differs only in its own Guid, and therefore its
	/// TypeId.
	/// </summary>
	[Guid("C12D0DA8-9CE9-448A-90E2-2D519FA15EA1")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class TextFieldType : StringFieldType
	{
	}

	[Guid("F1BC1D72-46C8-4041-A606-FDC948C0F8BA")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class DateFieldType : DateTimeFieldType
	{
		/// <summary>
		/// Only year, month and day are compared, so 09:00 and 17:30 on the same day are equal. A
		/// value that is not a DateTime gives false.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			if (o1 is DateTime && o2 is DateTime)
			{
				var d1 = (DateTime)o1;
				var d2 = (DateTime)o2;
				return d1.Year == d2.Year && d1.Month == d2.Month && d1.Day == d2.Day;
			}
			return false;
		}

		public override string ConvertToString(object o1)
		{
			string s = string.Empty;
			if (o1 is DateTime)
			{
				// Gives a two-digit year, an abbreviated month name from the current culture, and
				// a two-digit day.
				s = ((DateTime)o1).ToString("yy-MMM-dd");
			}
			return s;
		}


		public override bool TryParse(string input, out object output)
		{
			DateTime date;
			bool success = System.DateTime.TryParse(input, out date);
			output = date;
			return success;
		}
	}

	[Guid("7ABD45BD-70E2-449B-BD1A-31FB0543B397")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class TimeFieldType : DateTimeFieldType
	{
		/// <summary>
		/// Only hour and minute are compared, so 10:15:59 on one day equals 10:15:00 on any other
		/// day.
		/// </summary>
		public override bool AreValuesEqual(object o1, object o2)
		{
			if (o1 is DateTime && o2 is DateTime)
			{
				var d1 = (DateTime)o1;
				var d2 = (DateTime)o2;
				return d1.Hour == d2.Hour && d1.Minute == d2.Minute;
			}
			return false;
		}

		public override string ConvertToString(object o1)
		{
			string s = string.Empty;
			if (o1 is DateTime)
			{
				// The short time pattern comes from the current culture, so the output changes
				// with the culture.
				s = ((DateTime)o1).ToShortTimeString();
			}
			return s;
		}


		public override bool TryParse(string input, out object output)
		{
			DateTime date;
			bool success = System.DateTime.TryParse(input, out date);
			output = date;
			return success;
		}
	}

	/// <summary>
	/// Derives from StringFieldType, so its values are compared and parsed as plain strings.
	/// </summary>
	[Guid("0E04B299-9D84-48F1-B83E-6EFC2BC4C610")]
	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class DateTimeOffsetType : StringFieldType
	{
	}

	[DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata", IsReference = true)]
	public class LabelSet : DtoBase
	{
		public LabelSet()
		{

		}

		public LabelSet(bool isNew)
			: this()
		{
			if (isNew)
			{
				LabelSetId = Guid.NewGuid();
			}
		}

		/// <summary>
		/// This attribute is used to map the primary key of the object to a database field. This is also used to perform business object
		/// deletion detection. At least one property must be marked with this attribute.
		/// </summary>
		[PrimaryKeyProperty, DataMember]
		public Guid LabelSetId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string LabelSetSettings { get; set; }

		[DataMember]
		public Guid SchemaId { get; set; }

		/// <summary>
		/// Unlike the lists on Schema, this property has no lazy default and may be null.
		/// </summary>
		[DataMember]
		public List<SchemaValueLabel> SchemaValueLabels { get; set; }
	}
}

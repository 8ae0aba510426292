/*
 * Holds an ordered list of date choice mappings that can be enumerated directly. It converts to
 * and from a single string through DateChoiceMappingsConverter, and the TypeConverter attribute
 * lets designers and XAML use that same string form.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	[TypeConverter(typeof(DateChoiceMappingsConverter))]
	public class DateChoiceMappings : IEnumerable<DateChoiceMapping>
	{
		public DateChoiceMappings()
		{
			Mappings = new Collection<DateChoiceMapping>();
		}

		public static DateChoiceMappings Parse(string expression)
		{
			return (DateChoiceMappings)new DateChoiceMappingsConverter().ConvertFrom(expression);
		}

		public Collection<DateChoiceMapping> Mappings { get; set; }

		/// <summary>
		/// Appends at the end. Duplicate match texts are kept, and ProcessDateChoice acts only on
		/// the first one that matches.
		/// </summary>
		public void Add(string match, OffsetType offsetType, int amount)
		{
			Mappings.Add(new DateChoiceMapping
			{
				WhenMatch = match,
				OffsetType = offsetType,
				OffsetAmount = amount
			});
		}

		public IEnumerator<DateChoiceMapping> GetEnumerator()
		{
			return Mappings.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Mappings.GetEnumerator();
		}

		public override string ToString()
		{
			return (string)new DateChoiceMappingsConverter().ConvertTo(this, typeof(string));
		}
	}
}

/*
 * Reads and writes the string form of date choice mappings. Entries are separated by semicolons,
 * and each entry holds match text, offset type and integer amount separated by commas. Parsing is
 * a three-state scan over the characters, with backslash escapes allowed in the match text only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class DateChoiceMappingsConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var stringValue = value as string;

			if (stringValue != null)
			{
				var mappings = new DateChoiceMappings();
				// Mode 0 reads the match, mode 1 the offset type, and mode 2 the amount. An entry
				// is added only when mode 2 meets a semicolon or the end of the text, so a
				// trailing incomplete entry is dropped.
				var mode = 0;
				var match = new StringBuilder();
				var offsetType = new StringBuilder();
				var offsetAmount = new StringBuilder();
				var previousChar = '\0';
				var escapeMode = false;
				for (var i = 0; i < stringValue.Length; i++)
				{
					var c = stringValue[i];
					var last = (i == stringValue.Length - 1);
					if (mode == 0)
					{
						if (c == '\\')
						{
							// A doubled backslash keeps the backslash already appended and resets
							// previousChar, so a\\,Days,1 gives the match a\ and the comma still
							// separates.
							if (previousChar == '\\')
							{
								escapeMode = true;
							}
							else
							{
								match.Append(c);
							}
						}
						else if (c == ',')
						{
							// An escaped comma replaces its backslash, so a\,b becomes the match
							// a,b.
							if (previousChar == '\\')
							{
								match.Remove(match.Length - 1, 1);
								match.Append(c);
							}
							else
							{
								mode = 1;
							}
						}
						else
						{
							match.Append(c);
						}
					}
					else if (mode == 1)
					{
						if (c == ',')
						{
							mode = 2;
						}
						else
						{
							offsetType.Append(c);
						}
					}
					else if (mode == 2)
					{
						if (last && c != ';')
						{
							offsetAmount.Append(c);
						}
						if (c == ';' || last)
						{
							mappings.Mappings.Add(new DateChoiceMapping
							{
								WhenMatch = match.ToString().Trim(new[] { '"' }),
								OffsetType = (OffsetType)Enum.Parse(typeof(OffsetType), offsetType.ToString().Trim()),
								OffsetAmount = int.Parse(offsetAmount.ToString().Trim())
							});
							match.Clear();
							offsetType.Clear();
							offsetAmount.Clear();
							mode = 0;
						}
						else
						{
							offsetAmount.Append(c);
						}
					}

					if (escapeMode)
					{
						previousChar = '\0';
					}
					else
					{
						previousChar = c;
					}
					escapeMode = false;
				}
				return mappings;
			}
			return null;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				var builder = new StringBuilder();
				var mappings = value as DateChoiceMappings;
				if (mappings != null)
				{
					foreach (var mapping in mappings.Mappings)
					{
						builder.Append(";");
						// Backslashes are escaped first so that the backslashes added before
						// commas are not doubled again.
						builder.Append(mapping.WhenMatch.Replace("\\", "\\\\").Replace(",", "\\,"));
						builder.Append(",");
						builder.Append(mapping.OffsetType);
						builder.Append(",");
						builder.Append(mapping.OffsetAmount.ToString("0"));
					}
				}
				return builder.ToString().TrimStart(new[] { ';' });
			}
			return null;
		}
	}
}

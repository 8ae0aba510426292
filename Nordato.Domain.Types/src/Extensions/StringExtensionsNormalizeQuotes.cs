/*
 * Text cleanup helpers: NormalizeQuotes turns curly single and double quotes into straight ones,
 * and NormalizeUsername strips accents.
 */
using System.Globalization;
using System.Text;

namespace Nordato.Domain.Types.Extensions
{
	public static class StringExtensionsNormalizeQuotes
	{
		public static string NormalizeQuotes(this string str)
		{
			if (!string.IsNullOrEmpty(str))
			{
				return str.Replace('‘', '\'').Replace('’', '\'').Replace('“', '"').Replace('”', '"');
			}

			return str;
		}

		public static string NormalizeUsername(this string str)
		{
			Encoding utf8 = Encoding.UTF8;
			Encoding windows1252 = Encoding.GetEncoding(1252);
			// The round trip through code page 1252 replaces characters it cannot encode. FormD
			// then splits letters such as é into e plus a combining mark, and the loop below drops
			// that mark.
			string decomposed = windows1252.GetString(Encoding.Convert(utf8, windows1252, utf8.GetBytes(str))).Normalize(NormalizationForm.FormD);

			var builder = new StringBuilder();
			foreach (char c in decomposed)
			{
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
				{
					builder.Append(c);
				}
			}

			return builder.ToString();
		}
	}
}

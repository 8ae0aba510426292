/*
 * Adds a FormatCurlies extension to strings in four overloads. They differ only in how the data
 * context is supplied: an existing ITextTemplateContext, a dictionary, a single key and value, or
 * a callback. Each overload wraps its source in a context and passes the template and the
 * leaveUnresolvedCodes flag unchanged to SimpleTextTemplate.Render.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.Helpers.TextTemplating;

namespace Nordato.Domain.Types.Extensions
{
	public static class StringExtensionsFormatCurlies
	{
		public static string FormatCurlies(this string templateContent, ITextTemplateContext dataContext, bool leaveUnresolvedCodes = false)
		{
			return SimpleTextTemplate.Render(templateContent, dataContext, leaveUnresolvedCodes);
		}

		public static string FormatCurlies<TObject>(this string templateContent, IDictionary<string, TObject> data, bool leaveUnresolvedCodes = false)
		{
			var context = new WrappedDictionaryContext<TObject>(data);
			return SimpleTextTemplate.Render(templateContent, context, leaveUnresolvedCodes);
		}

		public static string FormatCurlies(this string templateContent, string key, object value, bool leaveUnresolvedCodes = false)
		{
			// The one-entry dictionary uses an ordinal case-insensitive comparer for its key.
			var context = new WrappedDictionaryContext<object>(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { key, value } });
			return SimpleTextTemplate.Render(templateContent, context, leaveUnresolvedCodes);
		}

		public static string FormatCurlies(this string templateContent, Func<string, string, object> dataCallback, bool leaveUnresolvedCodes = false)
		{
			var context = new DelegatedTemplateContext(dataCallback);
			return SimpleTextTemplate.Render(templateContent, context, leaveUnresolvedCodes);
		}
	}
}

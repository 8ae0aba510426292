/*
 * Splits a template into literal text and bracketed property names, and reports each piece in
 * order to the handler together with userData. For example, "Hi [Name]!" produces the literal "Hi
 * ", the property "Name" and the literal "!". A doubled "[[" comes out as a literal "[", and an
 * empty "[]" comes out as a literal. An unclosed '[' and the text after it are flushed as a
 * literal at the end.
 */
using System;
using System.Text;

namespace Nordato.Domain.Types.Policy.TextTemplating
{
	public static class BracketedTemplateParser
	{
		public const char PropertyStartCharacter = '[';
		public const char PropertyEndCharacter = ']';

		public static void Parse(string template, IBracketedTextTemplateParseHandler parseHandler, object userData = null)
		{
			var resultBuilder = new StringBuilder();
			var inPropertyName = false;

			foreach (var templateChar in template)
			{
				switch (templateChar)
				{
					case PropertyStartCharacter:
						if (!inPropertyName)
						{
							if (resultBuilder.Length > 0)
							{
								parseHandler.OnLiteral(resultBuilder.ToString(), userData);
							}

							resultBuilder.Clear();
							inPropertyName = true;
							resultBuilder.Append(templateChar);
						}
						else
						{
							resultBuilder.Append(templateChar);
							parseHandler.OnLiteral(resultBuilder.ToString().Replace("[[", "["), userData);
							resultBuilder.Clear();
							inPropertyName = false;
						}
						break;
					case PropertyEndCharacter:
						if (inPropertyName)
						{
							if (resultBuilder.Length > 1)
							{
								// The buffer still begins with the '[' appended on entry, so
								// TrimStart removes it before the name is reported.
								parseHandler.OnPropertyValueOutput(resultBuilder.ToString().TrimStart(PropertyStartCharacter), userData);
							}
								// Still in property, just no actual property name found, just output the bracketed blast
							else
							{
								parseHandler.OnLiteral("[]", userData);
							}

							// We bail off the property parsing mode, there's no infinate recusion 
							// for nested properties
							resultBuilder.Clear();
							inPropertyName = false;
						}
						else
						{
							// A ']' outside a property name is ordinary text.
							resultBuilder.Append(templateChar);
						}

						break;
					default:
						resultBuilder.Append(templateChar);
						break;
				}
			}

			if (resultBuilder.Length > 0)
			{
				parseHandler.OnLiteral(resultBuilder.ToString(), userData);
			}
		}
	}
}
